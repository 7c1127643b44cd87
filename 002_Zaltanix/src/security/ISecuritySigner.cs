/*
 * Contract to sign strings, check a signature, and compute MD5 hashes.
 */
namespace zaltanix.security
{
	public interface ISecuritySigner
	{
		string Sign(string sourceString);
        
		bool Check(string sourceString, string sign);

		string Md5(string sourceString);
	}
}
