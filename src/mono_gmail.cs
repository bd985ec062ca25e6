using System;
using System.Net;
using System.Net.Mail;
using UnityEngine;

/// <summary>
/// Mails one bug report. The server, the addresses and any login come from the environment:
/// BUGREPORT_SMTP_HOST (default localhost), BUGREPORT_SMTP_PORT (25), BUGREPORT_FROM,
/// BUGREPORT_TO, BUGREPORT_SMTP_USER and BUGREPORT_SMTP_PASSWORD.
/// </summary>
public class mono_gmail : MonoBehaviour
{
    public string subject;
    public string body;

    private static string Setting(string name, string fallback)
    {
        return Environment.GetEnvironmentVariable(name) ?? fallback;
    }

    /// <summary>
    /// Sends synchronously; a failure is logged, not thrown.
    /// </summary>
    public void Main()
    {
        try
        {
            using (SmtpClient client = new SmtpClient(Setting("BUGREPORT_SMTP_HOST", "localhost"), int.Parse(Setting("BUGREPORT_SMTP_PORT", "25"))))
            {
                string user = Setting("BUGREPORT_SMTP_USER", null);
                if (user != null)
                {
                    client.Credentials = new NetworkCredential(user, Setting("BUGREPORT_SMTP_PASSWORD", ""));
                }
                client.Send(Setting("BUGREPORT_FROM", "game@localhost"), Setting("BUGREPORT_TO", "bugreport@localhost"), subject, body);
            }
            Debug.Log("Bug report sent: " + subject);
        }
        catch (Exception e)
        {
            Debug.LogError("Bug report could not be sent: " + e.Message);
        }
    }
}
