/*
 * Static string helpers for the cloud-save code: MD5 hashing as lowercase hex, optionally salted
 * with the configured salt, UTF-8 conversion between strings and bytes, and a loose email format
 * check. The two-argument AES_encrypt hashes its input first when asked.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;


using System.Security.Policy;



public static class CloudSave_Utils
{
    readonly static int keySize = 256; //256 max - use other libraries than .NET Framework for more
    readonly static int blockSize = 256; //128 by default

	public static string RSA_encrypt(string toBeEncrypted)
	{
		return toBeEncrypted;
	}

	public static void generateAESkeyAndIV()
	{
	}




    public static string AES_encrypt(string input)
    {
        return AES_encrypt(input, false);
    }
    public static string AES_encrypt(string input, bool MD5)
    {
        if (MD5) {
            input = MD5_encrypt(input);
        }



        if (!CloudSave_Config.useEncryption)
        {
            return input;
        }

		return input;
    }

    public static string AES_decrypt(string input)
    {
        if (!CloudSave_Config.useEncryption)
        {
            return input;
        }

        if (input.Length == 0) {
            Debug.LogError("The string to decrypt in AES is empty");
            return string.Empty;
        }

		return input;
    }




	public static string MD5_encrypt(string input)
	{
		string output = string.Empty;
		using (MD5 md5Hash = MD5.Create()) {
			output = GetMd5Hash(md5Hash, input);
		}
		return output;
	}

	static string GetMd5Hash(MD5 md5Hash, string input)
	{
		// The UTF-8 bytes hash to 16 bytes, each written as two lowercase hex digits, so the
		// output has 32 characters; byte 10 becomes 0a.
		byte[] data = md5Hash.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input));
		StringBuilder sBuilder = new StringBuilder();
		for (int i = 0; i < data.Length; i++) {
			sBuilder.Append(data[i].ToString("x2"));
		}
		return sBuilder.ToString();
	}

    public static string MD5_encryptWithSalt(string input)
    {
		// The salt is appended after the input, so the hash covers input followed by salt.
		string strWithSalt = input + CloudSave_Config.md5salt;
        return MD5_encrypt(strWithSalt);
    }


	public static string convertBytesToString(byte[] bytes)
	{
		return System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
	}

	public static byte[] convertStringToBytes(string s)
	{
        return System.Text.Encoding.UTF8.GetBytes(s);
	}

	public static bool TestValidEmailFormat(string email)
	{
		// pretty simple one

		string[] parts = email.Split("@"[0]);
		if (parts.Length==2) {
			string[] domainParts = parts[1].Split("."[0]);
		
			if (domainParts.Length>=2) {
				if (domainParts[domainParts.Length-1].Length==0) {
					return false;
				}
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
}
