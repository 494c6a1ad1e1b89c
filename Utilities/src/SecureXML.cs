using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// The program's enciphered XML files (.sxm): the 16-byte AES initialisation vector, then
	/// the UTF-8 XML text enciphered with AES-256 (CBC, PKCS7 padding) under the program's key.
	/// </summary>
	public class SecureXML
	{
		private static readonly byte[] Key = new Rfc2898DeriveBytes("WolfSense secure XML",
			Encoding.ASCII.GetBytes("PrineRex.sxm"), 1000).GetBytes(32);

		/// <summary>
		/// Reads an enciphered file. Null when the file is missing or can not be read.
		/// </summary>
		public static XmlDocument Decrypt(string path)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(Encoding.UTF8.GetString(Transform(File.ReadAllBytes(path), false)));
				return doc;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Writes the document to the file enciphered, replacing it.
		/// </summary>
		public static void Encrypt(string path, XmlDocument doc)
		{
			File.WriteAllBytes(path, Transform(Encoding.UTF8.GetBytes(doc.OuterXml), true));
		}

		/// <summary>
		/// Text enciphered as the files are, in Base64 (for the registry).
		/// </summary>
		internal static string EncryptText(string text)
		{
			return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(text), true));
		}

		internal static string DecryptText(string base64)
		{
			return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(base64), false));
		}

		private static byte[] Transform(byte[] data, bool encrypt)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = Key;
				if (encrypt)
				{
					aes.GenerateIV();
					using (ICryptoTransform t = aes.CreateEncryptor())
					{
						byte[] body = t.TransformFinalBlock(data, 0, data.Length);
						byte[] result = new byte[aes.IV.Length + body.Length];
						aes.IV.CopyTo(result, 0);
						body.CopyTo(result, aes.IV.Length);
						return result;
					}
				}
				byte[] iv = new byte[16];
				Array.Copy(data, iv, 16);
				aes.IV = iv;
				using (ICryptoTransform t = aes.CreateDecryptor())
				{
					return t.TransformFinalBlock(data, 16, data.Length - 16);
				}
			}
		}
	}
}
