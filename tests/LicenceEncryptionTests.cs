using System.Linq;
using Microsoft.Win32;
using AlnoBex;
using RENDALIN;
using Xunit;

namespace Tests
{
	// The unlock code is 15 bytes, 3DES-encrypted to 16 and typed as 26 Base32 characters (2+6+6+6+6).
	public class LicenceEncryptionTests
	{
		[Fact]
		public void UnlockCodeBytesRoundTripThroughTripleDesAndBase32()
		{
			byte[] plain = Enumerable.Range(0, 15).Select(i => (byte)(i * 17 + 3)).ToArray();
			TripleDESEncryption des = new TripleDESEncryption();
			string code = des.EncryptToString(plain);
			Assert.Equal(26, code.Length);
			Assert.Equal(plain, des.Decrypt(Base32Encoder.Decode(code)));
		}

		// The licence check refuses an unlock code that does not decrypt, and one whose 15 bytes fail the checksum.
		[Fact]
		public void UnlockCodeThatDoesNotDecryptOrFailsTheChecksumIsRefused()
		{
			WPALicenseInstance licence = new WPALicenseInstance();
			Assert.False(licence.InitFromEncryptedString("0123456789ABCDEFGHJKMNPQRS"));
			Assert.False(licence.InitFromEncryptedString(""));

			byte[] plain = new byte[15];
			plain[0] = 0x20;
			plain[14] = (byte)(Checksum(plain) + 1);
			Assert.False(licence.InitFromEncryptedString(new TripleDESEncryption().EncryptToString(plain)));
		}

		static byte Checksum(byte[] key)
		{
			return new System.Security.Cryptography.SHA256Managed().ComputeHash(key, 0, 13)[0];
		}
	
		// The start's licence check (WPALicenseManager.CheckAll): no code at all, then a code that is no licence.
		[Fact]
		public void WithoutAValidUnlockCodeTheLicenceCheckFails()
		{
			Registry.LocalMachine.DeleteSubKeyTree(@"Software\AlnoBexTests\Licence", false);
			RegistryHelper.Init(Registry.LocalMachine.CreateSubKey(@"Software\AlnoBexTests\Licence"));
			WPALicenseManager.InitFromRegistry();
			Assert.Equal(WPALicenseManager.SHOW_FORM_REASON.NO_LICENSE_AT_ALL, WPALicenseManager.CheckAll());

			RegistryHelper.SetValueAsString("UnlockCode", "AB-123456-7890AB-CDEFGH-JKMNPQ", null);
			WPALicenseManager.InitFromRegistry();
			Assert.Equal(WPALicenseManager.SHOW_FORM_REASON.INVALID_LICENSE, WPALicenseManager.CheckAll());
		}
	}
}
