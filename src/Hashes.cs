/*
 * Computes MD5 hex digests of UTF-8 strings and stores each result in a static dictionary keyed by
 * "MD5_" plus the input, so repeated calls skip hashing.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections.Generic;

public static class Hashes {
	private static Dictionary<string, string>  _cache = new Dictionary<string, string>();

	public static string MD5(string strToEncrypt)
	{
		string _hash;
		string _key = "MD5_"+strToEncrypt;
		
		if (_cache.TryGetValue(_key, out _hash)) {
			return _hash;
		}
		
		UTF8Encoding ue = new UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		StringBuilder sb = new StringBuilder(hashBytes.Length);
		// Each byte becomes two lowercase hex digits, for example 10 gives "0a", so the 16 bytes
		// give 32 characters.
		for (int i = 0; i < hashBytes.Length; i++)
			sb.Append(Convert.ToString(hashBytes[i], 16).PadLeft(2, '0'));
		
		_hash = sb.ToString().PadLeft(32, '0');
		_cache.Add(_key, _hash);
		
		return _hash;
	}
}
