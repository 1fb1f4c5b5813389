using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

public class O2Util
{
	/// <summary>
	/// DES round trip with Decrypt: the same ASCII key bytes serve as Key and IV, so the key string
	/// must give exactly 8 bytes or the assignment throws.
	/// </summary>
	public static string Encrypt(string strKey, string p_data)
	{
		byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(strKey);
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = keyBytes;
		des.IV = keyBytes;
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(), CryptoStreamMode.Write);
		// Text goes in as UTF-8 and Decrypt reads it back as UTF-8, so both sides must keep this
		// encoding.
		byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes(p_data.ToCharArray());
		cryptoStream.Write(dataBytes, 0, dataBytes.Length);
		// FlushFinalBlock writes the padded last block; without it the tail of the ciphertext
		// would be missing from memoryStream.
		cryptoStream.FlushFinalBlock();
		return System.Convert.ToBase64String(memoryStream.ToArray());
	}

	/// <summary>
	/// Takes the Base64 text from Encrypt. length only sets the stream's starting capacity, not the
	/// output size. Throws on non-Base64 input or on a key that does not match the one used to
	/// encrypt.
	/// </summary>
	public static string Decrypt(string strKey, string p_data, int length = 0)
	{
		byte[] keyBytes = System.Text.Encoding.ASCII.GetBytes(strKey);
		DESCryptoServiceProvider des = new DESCryptoServiceProvider();
		des.Key = keyBytes;
		des.IV = keyBytes;
		MemoryStream memoryStream = new MemoryStream(length);
		CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Write);
		byte[] dataBytes = System.Convert.FromBase64String(p_data);
		cryptoStream.Write(dataBytes, 0, dataBytes.Length);
		cryptoStream.FlushFinalBlock();
		return System.Text.Encoding.UTF8.GetString(memoryStream.ToArray());
	}
	/// <summary>
	/// 서버에서 응답받은 byte 배열을 euc-kr string으로 인코딩하여 리턴
	/// </summary>
	/// <param name="buffer"></param>
	/// <returns></returns>
	public static string EUCKRToUtf8(byte[] buffer)
	{
		// Code page 51949 is EUC-KR. The body is cut at the first NUL, so a zero-padded fixed-size
		// buffer yields only its text; with no NUL the whole string is returned.
		string body = UTF8Encoding.GetEncoding(51949).GetString(buffer);
		int endIndex = body.IndexOf('\0');
		if (endIndex < 0)
		{
			return body;
		}

		return body.Substring(0, endIndex);
	}

	/// <summary>
	/// byte 배열에서 struct 생성
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="buffer"></param>
	/// <param name="nOffset"></param>
	/// <returns></returns>
	public static T ByteToStruct<T>(byte[] buffer, ref int nOffset)
	{
		// Reads SizeOf(T) bytes starting at nOffset, so the buffer needs at least nOffset +
		// SizeOf(T) bytes. Advancing nOffset lets structs be read back to back, e.g. a 12-byte
		// struct read at 4 leaves nOffset at 16.
		IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
		Marshal.Copy(buffer, nOffset, ptr, Marshal.SizeOf(typeof(T)));
		T obj = (T)Marshal.PtrToStructure(ptr, typeof(T));
		//ref,out 파라미터 값
		nOffset += Marshal.SizeOf(typeof(T));

		Marshal.FreeHGlobal(ptr);

		return obj;
	}
	/// <summary>
	/// struct를 byte 배열로 바꿔줌
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="st"></param>
	/// <returns></returns>
	public static byte[] StructToByte<T>(T st)
	{
		// The byte layout follows T's marshaling layout, so the result reads back with
		// ByteToStruct for the same T.
		byte[] buffer = new byte[Marshal.SizeOf(typeof(T))];

		IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
		// fDeleteOld is false because the freshly allocated block holds no earlier structure to
		// release.
		Marshal.StructureToPtr(st, ptr, false);
		Marshal.Copy(ptr, buffer, 0, Marshal.SizeOf(typeof(T)));

		Marshal.FreeHGlobal(ptr);

		return buffer;
	}

	public static byte[] RijndaelEncrypt(byte[] data, string strPassword)
	{
		//ascii 코드로 인코딩한 바이트열을 만들어서, 해당 값 그대로 key 값으로 이용한다. (base64로 인코딩 x)
		byte[] bytesPassword = System.Text.Encoding.ASCII.GetBytes(strPassword);

		//iv 값 생성 16바이트 만큼 0으로 초기화, 복사
		byte[] bytesIv = new byte[16];
		// The password must give at least 16 ASCII bytes or Array.Copy throws; Rijndael also
		// accepts only 16, 24 or 32 key bytes.
		Array.Copy(bytesPassword, bytesIv, 16);
		
		RijndaelManaged rijndael = new RijndaelManaged();
		// ECB with PKCS7 rounds the output up to the next whole 16-byte block, e.g. 20 bytes give
		// 32 and 32 bytes give 48.
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.IV = bytesIv;
		rijndael.Key = bytesPassword;

		ICryptoTransform encryptor = rijndael.CreateEncryptor(rijndael.Key, rijndael.IV);

		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);
		csEncrypt.Write(data, 0, data.Length);
		csEncrypt.FlushFinalBlock();

		return msEncrypt.ToArray();
	}

	/// <summary>
	/// Key, mode and padding must match RijndaelEncrypt; a wrong key usually surfaces as a padding
	/// error from FlushFinalBlock.
	/// </summary>
	public static byte[] RijndaelDecrypt(byte[] data, string strPassword)
	{
		//ascii 코드로 인코딩한 바이트열을 만들어서, 해당 값 그대로 key 값으로 이용한다. (base64로 인코딩 x)
		byte[] bytesPassword = System.Text.Encoding.ASCII.GetBytes(strPassword);

		//iv 값 생성 16바이트 만큼 0으로 초기화, 복사
		byte[] bytesIv = new byte[16];
		Array.Copy(bytesPassword, bytesIv, 16);

		RijndaelManaged rijndael = new RijndaelManaged();
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.IV = bytesIv;
		rijndael.Key = bytesPassword;

		ICryptoTransform decryptor = rijndael.CreateDecryptor(rijndael.Key, rijndael.IV);

		MemoryStream msEncrypt = new MemoryStream();
		CryptoStream csEncrypt = new CryptoStream(msEncrypt, decryptor, CryptoStreamMode.Write);
		csEncrypt.Write(data, 0, data.Length);
		csEncrypt.FlushFinalBlock();

		return msEncrypt.ToArray();
	}
}
