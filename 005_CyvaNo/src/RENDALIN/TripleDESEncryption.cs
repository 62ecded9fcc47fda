using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace RENDALIN
{
	class TripleDESEncryption
	{
		private TripleDESCryptoServiceProvider m_des_provider;
		private UTF8Encoding m_utf8;
		private byte[] m_key;
		private byte[] m_iv;

		public TripleDESEncryption()
		{
			//our byte arrays for holding our 128 bit key and initialization vector.
			//for 3DES they must remain 128bit(16 Bytes)
			byte[] InputVector;

			m_utf8 = new UTF8Encoding();

			byte[] sip_password = m_utf8.GetBytes("KEY_PASSPHRASE_PLACEHOLDER");

			byte[] input_vector_string = m_utf8.GetBytes("IV_PASSPHRASE_PLACEHOLDER");

			SHA256 hasher = new SHA256Managed();

			// SHA-256 yields 32 bytes and only the first 16 are kept, so the key is a 16-byte
			// two-key 3DES key.
			byte[] hashby = hasher.ComputeHash(sip_password);

			byte[] hashby2 = hasher.ComputeHash(input_vector_string);

			InputVector = new byte[16];
			InputVector.Initialize();
			m_key = InputVector;
			InputVector = new byte[16];
			InputVector.Initialize();
			m_iv = InputVector;

			// copy over the first 16 bytes of that generated hash
			System.Array.Copy( hashby, m_key, 16 );
			//copy the destination, source, starting at position 0, and for 16 elements
			System.Array.Copy( hashby2, m_iv, 16);

			m_des_provider = new TripleDESCryptoServiceProvider();
			m_des_provider.Key = m_key;
		}

		/// <summary>
		/// The arrays are kept by reference, so later changes by the caller reach every transform.
		/// Setting Key rejects lengths other than 16 or 24 bytes.
		/// </summary>
		public TripleDESEncryption(byte[] key, byte[] iv)
		{
			m_key = key;
			m_iv = iv;

			//Instantiate our new encoder
			m_utf8 = new UTF8Encoding();
			m_des_provider = new TripleDESCryptoServiceProvider();
			m_des_provider.Key = m_key;
		}
		public string Encrypt(string text)
		{
			byte[] Result;
			byte[] UTFBytes = m_utf8.GetBytes(text);
			
			// Key and IV are fixed per instance, so the same text always encrypts to the same
			// string.
			Result = Transform(UTFBytes, m_des_provider.CreateEncryptor(m_key, m_iv));

			//we will need to return the result at this point as a string so we need to use our BaseX encoding class.
			//here we will use our base32 encoder to turn a string of 8bit characters into a string of 5bit characters to be returned.
			return Base32Encoder.Encode(Result, Result.Length);
		}

		public byte[] Encrypt(byte[] input)
		{
			return Transform( input, m_des_provider.CreateEncryptor(m_key, m_iv));
		}

		public string EncryptToString(byte[] input)
		{
			byte[] inter_result = Transform(input, m_des_provider.CreateEncryptor(m_key, m_iv));
			return Base32Encoder.Encode(inter_result, inter_result.Length);
		}

		public string Decrypt(string text)
		{
			byte[] Result;
			byte[] DecodedStr = Base32Encoder.Decode(text);

			Result = Transform(DecodedStr, m_des_provider.CreateDecryptor(m_key, m_iv));

			return Base32Encoder.Encode(Result, Result.Length);
		}
		public byte[] Decrypt(byte[] input)
		{
			return Transform( input, m_des_provider.CreateDecryptor(m_key, m_iv));
		}

		//NOTE: This function can be used for encoding OR decoding operations.
		//It does not do an actual transformation itself, it just sets the Transfer Process
		//Which allows us to use the same code for both encryption and decryption.
		private byte[] Transform(byte[] input, ICryptoTransform CryptoTransform)
		{
			//first we read in our input.
			MemoryStream memStream = new MemoryStream();
			CryptoStream encStream = new CryptoStream(memStream, CryptoTransform, CryptoStreamMode.Write);
			encStream.Write(input, 0, input.Length);
			// Without this the padded last block is never written. With the default PKCS7 padding,
			// 5 input bytes give 8 output bytes and 8 give 16.
			encStream.FlushFinalBlock();

			// Writing leaves the position at the end, so rewind before reading the result back.
			memStream.Position = 0;
			byte[] result = new byte[(int)memStream.Length];
			result.Initialize();
			memStream.Read(result, 0, (int)memStream.Length);

			memStream.Close();
			encStream.Close();
			return result;
		}
	}

    /// <summary>
	/// Class for our Base 32 encoding and decoding
	/// </summary>
	class Base32Encoder
	{
		//Base 32 is pretty much the same as base64, we are just using 32 different characters.
		static private char[] m_base32_digits;
		private Base32Encoder()
		{
		}

		//function for encoding a byte array into a base 32 text string.
		public static string Encode(byte[] input, int length)
		{
			//first we need to calculate the length of our output.
			
			int bitsInThisChar, bits, nextByte;
			byte thisByteInBits;
			StringBuilder result = new StringBuilder();
			// This is only a capacity hint, since the final partial digit can add one more.
			result.Capacity = (length << 3) / 5;

			thisByteInBits = 0;
			bitsInThisChar = 0;
			
			for (nextByte = 0; nextByte < length; ++nextByte)
			{
				// Bits are read least significant first and packed into each 5-bit digit from bit
				// 0 upward.
				for (bits = 0; bits < 8; ++bits)
				{
					if ((byte)(input[nextByte] & (byte)(1 << bits)) > 0)
						thisByteInBits = (byte)((1 << bitsInThisChar) | thisByteInBits);
					if (++bitsInThisChar == 5)
					{
						result.Append(m_base32_digits[thisByteInBits]);
						bitsInThisChar = 0;
						thisByteInBits = 0;
					}

				}
				// Leftover bits after the last byte become one more digit with zero high bits. For
				// example, 8 bytes = 64 bits give 12 full digits plus 1, so 13 digits. Empty input
				// gives an empty string.
				if ((nextByte == (length - 1)) && (bitsInThisChar != 0))
				{
					result.Append(m_base32_digits[thisByteInBits]);
				}
			}
			return result.ToString();
		}

		public static byte[] Decode(string input)
		{
			int result_bit, inner_bit;
			int remainder = -1;

			int length = input.Length;
			int resultArrayPos = 0;

			char[] input_chars = input.ToCharArray();
			int result_buffer_size = length * 5;
			// The output is floor(chars * 5 / 8) bytes, and the remaining bits of the last digit
			// are dropped. For example, 13 digits = 65 bits give 8 bytes.
			result_buffer_size = Math.DivRem(result_buffer_size, 8, out remainder);
			byte[] result = new byte[result_buffer_size];
			result.Initialize();
			byte thisByte = 0;

			result_bit = 0;
			inner_bit = 0;
			for (int nextChar = 0; nextChar < length; ++nextChar)
			{
				// A digit's value is its index in the alphabet table.
				byte theseBits = (byte)(Array.IndexOf(m_base32_digits, input_chars[nextChar]));

				for (int bitsInThisCharacter = 0; bitsInThisCharacter < 5; ++bitsInThisCharacter)
				{
					if ((byte)((1 << bitsInThisCharacter) & theseBits) > 0)
						thisByte = (byte)((1 << result_bit) | thisByte);

					if (++result_bit == 8)
					{
						result[resultArrayPos++] = thisByte;
						result_bit = 0;
						thisByte = 0;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// The alphabet is 0-9 then A-Z without I, L, O and U, giving 32 digits.
		/// </summary>
		static Base32Encoder()
		{
			m_base32_digits = new char[32];
			m_base32_digits.Initialize();
			m_base32_digits[0] = '0';
			m_base32_digits[1] = '1';
			m_base32_digits[2] = '2';
			m_base32_digits[3] = '3';
			m_base32_digits[4] = '4';
			m_base32_digits[5] = '5';
			m_base32_digits[6] = '6';
			m_base32_digits[7] = '7';
			m_base32_digits[8] = '8';
			m_base32_digits[9] = '9';
			m_base32_digits[10] = 'A';
			m_base32_digits[11] = 'B';
			m_base32_digits[12] = 'C';
			m_base32_digits[13] = 'D';
			m_base32_digits[14] = 'E';
			m_base32_digits[15] = 'F';
			m_base32_digits[16] = 'G';
			m_base32_digits[17] = 'H';
			m_base32_digits[18] = 'J';
			m_base32_digits[19] = 'K';
			m_base32_digits[20] = 'M';
			m_base32_digits[21] = 'N';
			m_base32_digits[22] = 'P';
			m_base32_digits[23] = 'Q';
			m_base32_digits[24] = 'R';
			m_base32_digits[25] = 'S';
			m_base32_digits[26] = 'T';
			m_base32_digits[27] = 'V';
			m_base32_digits[28] = 'W';
			m_base32_digits[29] = 'X';
			m_base32_digits[30] = 'Y';
			m_base32_digits[31] = 'Z';
		}
	}
}
