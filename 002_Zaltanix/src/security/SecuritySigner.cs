using System.Security.Cryptography;
using System.Text;
using zaltanix.coreserver;
using Zenject;

namespace zaltanix.security
{
	/// <summary>
	/// MD5 signatures: a text signed with the settings' key.
	/// </summary>
	public class SecuritySigner : ISecuritySigner
	{
		[Inject] private CoreServerSettings _settings;

		public string Sign(string sourceString)
		{
			return Md5(sourceString + _settings.signKey);
		}

		public bool Check(string sourceString, string sign)
		{
			return Sign(sourceString) == sign;
		}

		public string Md5(string sourceString)
		{
			using (MD5 md5 = MD5.Create())
			{
				byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(sourceString));
				StringBuilder text = new StringBuilder();
				foreach (byte b in hash)
					text.Append(b.ToString("x2"));
				return text.ToString();
			}
		}
	}
}
