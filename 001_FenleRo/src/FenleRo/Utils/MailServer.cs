using System;
using System.Net;
using System.Net.Mail;

namespace FenleRo.Utils
{
    /// <summary>
    /// Sends mail through an SMTP server.
    /// </summary>
    public class MailServer
    {
        public string SMTPServer { get; set; }
        public int Port { get; set; } = 25;
        public string From { get; set; }
        public string ID { get; set; }
        public string PW { get; set; }
        public bool isHTMLBody { get; set; }
        public bool SSL { get; set; }
        /// <summary>
        /// When true, no credentials are sent; otherwise ID and PW are sent when ID is given.
        /// </summary>
        public bool Anonymous { get; set; }

        /// <summary>
        /// recipients are separated by ';'. attachment is a file path, or "" for none.
        /// </summary>
        public void SendMessage(string body, string subject, string recipients, string attachment)
        {
            using (MailMessage message = new MailMessage())
            {
                message.From = new MailAddress(From);
                foreach (string recipient in recipients.Split(';'))
                {
                    if (recipient.Trim().Length > 0)
                    {
                        message.To.Add(recipient.Trim());
                    }
                }
                message.Subject = subject;
                message.Body = body;
                message.IsBodyHtml = isHTMLBody;
                if (!string.IsNullOrEmpty(attachment))
                {
                    message.Attachments.Add(new Attachment(attachment));
                }

                SmtpClient client = new SmtpClient(SMTPServer, Port);
                client.EnableSsl = SSL;
                if (!Anonymous && !string.IsNullOrEmpty(ID))
                {
                    client.Credentials = new NetworkCredential(ID, PW);
                }
                client.Send(message);
            }
        }
    }
}
