// Stand-in for the commercial mail library's Aspose.Email.Mapi namespace: the message as the
// store holds it, its attachments, and its contact and appointment views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;

namespace Aspose.Email.Mapi
{
    /// <summary>
    /// What ToMapiMessageItem gives: a contact or an appointment.
    /// </summary>
    public interface IMapiMessageItem
    {
    }

    /// <summary>
    /// The options are ignored here, so ConvertAsTnef changes nothing. In the library, this flag
    /// decides whether the message is converted with TNEF.
    /// </summary>
    public class MailConversionOptions
    {
        public bool ConvertAsTnef { get; set; }
    }

    public class MapiAttachment
    {
        public string LongFileName { get; set; }

        public string DisplayName { get; set; }

        public string FileName { get; set; }

        public byte[] Data { get; set; } = new byte[0];

        public void Save(Stream stream)
        {
            stream.Write(Data, 0, Data.Length);
        }
    }

    /// <summary>
    /// A stored message; its fields are those of the store file's JSON.
    /// </summary>
    public class MapiMessage
    {
        public string MessageClass { get; set; } = "IPM.Note";

        public string Subject { get; set; } = "";

        public string SenderName { get; set; } = "";

        public string SenderEmailAddress { get; set; } = "";

        public List<string> Recipients { get; set; } = new List<string>();

        public string DisplayTo { get; set; } = "";

        public string DisplayCc { get; set; } = "";

        public string DisplayBcc { get; set; } = "";

        public string DisplayName { get; set; } = "";

        public string Body { get; set; } = "";

        public DateTime ClientSubmitTime { get; set; }

        public DateTime DeliveryTime { get; set; }

        public List<MapiAttachment> Attachments { get; set; } = new List<MapiAttachment>();

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public MapiContact Contact { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public MapiCalendar Calendar { get; set; }

        /// <summary>
        /// From is the sender, To the recipients, Date the submit time.
        /// </summary>
        public MailMessage ToMailMessage(MailConversionOptions options)
        {
            // Every recipient goes into To and the attachments are left out. The library's
            // ToMailMessage instead sorts recipients into To, Cc and Bcc by their type and carries
            // the attachments over.
            MailMessage mail = new MailMessage
            {
                From = new MailAddress(SenderEmailAddress, SenderName),
                Subject = Subject,
                Date = ClientSubmitTime,
                Body = Body,
            };
            foreach (string recipient in Recipients)
            {
                mail.To.Add(new MailAddress(recipient));
            }
            return mail;
        }

        /// <summary>
        /// A contact or an appointment by the message class; null for any other class.
        /// </summary>
        public IMapiMessageItem ToMapiMessageItem()
        {
            if (MessageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
            {
                return Contact ?? new MapiContact();
            }
            if (MessageClass.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
            {
                MapiCalendar calendar = Calendar ?? new MapiCalendar();
                calendar.Subject = Subject;
                return calendar;
            }
            // Only contact and appointment classes give an item in this stub. In the library, a
            // task, note or journal message gives its own item type.
            return null;
        }
    }

    public class MapiCalendar : IMapiMessageItem
    {
        public string Location { get; set; } = "";

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        [JsonIgnore]
        public string Subject { get; set; } = "";
    }

    public class MapiContact : IMapiMessageItem
    {
        public MapiContactNamePropertySet NameInfo { get; set; } = new MapiContactNamePropertySet();

        public MapiContactProfessionalPropertySet ProfessionalInfo { get; set; } = new MapiContactProfessionalPropertySet();

        public MapiContactPersonalInfoPropertySet PersonalInfo { get; set; } = new MapiContactPersonalInfoPropertySet();

        public MapiContactPhysicalAddressPropertySet PhysicalAddresses { get; set; } = new MapiContactPhysicalAddressPropertySet();

        public MapiContactTelephonePropertySet Telephones { get; set; } = new MapiContactTelephonePropertySet();

        public MapiContactElectronicAddressPropertySet ElectronicAddresses { get; set; } = new MapiContactElectronicAddressPropertySet();
    }

    public class MapiContactNamePropertySet
    {
        public string DisplayName { get; set; } = "";
    }

    public class MapiContactProfessionalPropertySet
    {
        public string CompanyName { get; set; } = "";

        public string Title { get; set; } = "";
    }

    public class MapiContactPersonalInfoPropertySet
    {
        public string BusinessHomePage { get; set; } = "";
    }

    public class MapiContactPhysicalAddress
    {
        public string Address { get; set; } = "";
    }

    public class MapiContactPhysicalAddressPropertySet
    {
        public MapiContactPhysicalAddress HomeAddress { get; set; } = new MapiContactPhysicalAddress();

        public MapiContactPhysicalAddress WorkAddress { get; set; } = new MapiContactPhysicalAddress();
    }

    public class MapiContactTelephonePropertySet
    {
        public string BusinessTelephoneNumber { get; set; } = "";

        public string HomeTelephoneNumber { get; set; } = "";

        public string MobileTelephoneNumber { get; set; } = "";
    }

    public class MapiContactElectronicAddress
    {
        public string EmailAddress { get; set; } = "";

        public string FaxNumber { get; set; } = "";
    }

    public class MapiContactElectronicAddressPropertySet
    {
        public MapiContactElectronicAddress Email1 { get; set; } = new MapiContactElectronicAddress();

        public MapiContactElectronicAddress BusinessFax { get; set; } = new MapiContactElectronicAddress();
    }
}
