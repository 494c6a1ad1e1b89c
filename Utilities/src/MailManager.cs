using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The pending mail jobs, shared by the main program (which counts them) and the e-mail
	/// program (which makes and sends them). Each job is a folder under
	/// &lt;SettingsFolder&gt;Mail\, named by the time it was made so jobs go out in order:
	///   header.xml     &lt;mail&gt;&lt;to&gt;address&lt;/to&gt;...&lt;subject&gt;..&lt;/subject&gt;&lt;/mail&gt;
	///   body.html      the message body
	///   attachments\   copies of the files to attach
	/// A job is pending once its header is saved; a folder without one is a job still being
	/// put together.
	/// </summary>
	public class MailManager
	{
		private const string HeaderFile = "header.xml";
		private const string BodyFile = "body.html";
		private const string AttachmentFolder = "attachments\\";

		private string _mailpath;

		/// <summary>Starts a new job: an empty folder of its own.</summary>
		public MailManager()
		{
			_mailpath = MailRoot + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 6) + "\\";
			Directory.CreateDirectory(_mailpath);
		}

		/// <summary>The folder of this job, ending in a separator.</summary>
		public string MailPath
		{
			get { return _mailpath; }
		}

		/// <summary>The folder that holds the jobs.</summary>
		public static string MailRoot
		{
			get { return new WolfPaths().SettingsFolder + "Mail\\"; }
		}

		/// <summary>Copies a file into the job's attachments.</summary>
		public static void AddAttachments(string mailpath, string file)
		{
			Directory.CreateDirectory(mailpath + AttachmentFolder);
			File.Copy(file, mailpath + AttachmentFolder + Path.GetFileName(file), true);
		}

		/// <summary>Saves the body and then the header, which makes the job pending.</summary>
		public static bool SaveMailJob(string mailpath, string[] to, string subject, string body)
		{
			try
			{
				File.WriteAllText(mailpath + BodyFile, body ?? "", Encoding.UTF8);
				XmlDocument doc = new XmlDocument();
				XmlElement mail = doc.CreateElement("mail");
				doc.AppendChild(mail);
				foreach (string t in to)
				{
					mail.AppendChild(doc.CreateElement("to")).InnerText = t.Trim();
				}
				mail.AppendChild(doc.CreateElement("subject")).InnerText = subject ?? "";
				doc.Save(mailpath + HeaderFile);
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>The folders of the pending jobs, oldest first, each ending in a separator.</summary>
		public static string[] PendingMailJobs()
		{
			List<string> jobs = new List<string>();
			if (Directory.Exists(MailRoot))
			{
				foreach (string d in Directory.GetDirectories(MailRoot))
				{
					if (File.Exists(Path.Combine(d, HeaderFile)))
					{
						jobs.Add(d + "\\");
					}
				}
			}
			jobs.Sort(StringComparer.OrdinalIgnoreCase);
			return jobs.ToArray();
		}

		public static int PendingJobCount()
		{
			return PendingMailJobs().Length;
		}

		/// <summary>Reads a job's addresses, subject and body.</summary>
		public static void GetMailHeader(string mailpath, ref string[] to, ref string subject, ref string body)
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(mailpath + HeaderFile);
			List<string> addresses = new List<string>();
			foreach (XmlNode n in doc.DocumentElement.SelectNodes("to"))
			{
				addresses.Add(n.InnerText);
			}
			to = addresses.ToArray();
			XmlNode s = doc.DocumentElement.SelectSingleNode("subject");
			subject = s == null ? "" : s.InnerText;
			body = File.Exists(mailpath + BodyFile) ? File.ReadAllText(mailpath + BodyFile, Encoding.UTF8) : "";
		}

		/// <summary>The files a job attaches; empty when it has none.</summary>
		public static string[] GetAttachments(string mailpath)
		{
			if (!Directory.Exists(mailpath + AttachmentFolder))
			{
				return new string[0];
			}
			string[] files = Directory.GetFiles(mailpath + AttachmentFolder);
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			return files;
		}

		/// <summary>Deletes a job, once it is sent.</summary>
		public static void DeleteMail(string mailpath)
		{
			if (Directory.Exists(mailpath))
			{
				Directory.Delete(mailpath, true);
			}
		}

		/// <summary>Deletes every job, pending or not.</summary>
		public static void KillAllPendingMailJobs()
		{
			if (Directory.Exists(MailRoot))
			{
				foreach (string d in Directory.GetDirectories(MailRoot))
				{
					Directory.Delete(d, true);
				}
			}
		}
	}
}
