// Stand-in for the commercial mail library (namespace Aspose.Email), which needs a paid licence
// and is not used here. Only the members the program calls, doing the work on the JSON store
// format that the README describes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Aspose.Email
{
    /// <summary>
    /// The licence of the library. This stand-in has no licence to give: SetLicense always
    /// refuses, so the program stays unlicensed.
    /// </summary>
    public class License
    {
        public void SetLicense(Stream stream)
        {
            throw new InvalidOperationException("The mail library stand-in accepts no licence.");
        }
    }

    /// <summary>
    /// An address, from "a@b" or "Name &lt;a@b&gt;".
    /// </summary>
    public class MailAddress
    {
        public MailAddress(string address)
        {
            string text = (address ?? "").Trim();
            int open = text.LastIndexOf('<');
            int close = text.LastIndexOf('>');
            if (open >= 0 && close > open)
            {
                DisplayName = text.Substring(0, open).Trim().Trim('"');
                Address = text.Substring(open + 1, close - open - 1).Trim();
            }
            else
            {
                DisplayName = "";
                Address = text;
            }
        }

        public MailAddress(string address, string displayName)
        {
            Address = address ?? "";
            DisplayName = displayName ?? "";
        }

        public string Address { get; }

        public string DisplayName { get; }

        public override string ToString()
        {
            if (DisplayName.Length > 0)
            {
                return DisplayName + " <" + Address + ">";
            }
            return Address;
        }
    }

    /// <summary>
    /// A list of addresses. Contains compares the addresses, ignoring case.
    /// </summary>
    public class MailAddressCollection : List<MailAddress>
    {
        public new bool Contains(MailAddress address)
        {
            return Exists(a => string.Equals(a.Address, address.Address, StringComparison.OrdinalIgnoreCase));
        }

        public override string ToString()
        {
            return string.Join(", ", ConvertAll(a => a.ToString()));
        }
    }

    /// <summary>
    /// How a message is saved. Only the RFC 822 text form is known here.
    /// </summary>
    public class SaveOptions
    {
        public static SaveOptions DefaultEml { get; } = new SaveOptions();
    }

    /// <summary>
    /// A message in its transport form, as the filters read it.
    /// </summary>
    public class MailMessage
    {
        public MailAddress From { get; set; } = new MailAddress("");

        public MailAddressCollection To { get; set; } = new MailAddressCollection();

        public string Subject { get; set; } = "";

        public DateTime Date { get; set; }

        public string Body { get; set; } = "";

        /// <summary>
        /// Writes the message as RFC 822 text.
        /// </summary>
        public void Save(Stream stream, SaveOptions options)
        {
            string text = "From: " + From + "\r\nTo: " + To + "\r\nSubject: " + Subject + "\r\nDate: " + Date.ToString("r") + "\r\n\r\n" + Body + "\r\n";
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
