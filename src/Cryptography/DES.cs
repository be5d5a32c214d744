/*
 * Encrypts strings to Base64 text and back with DES in the provider's default CBC mode with PKCS7
 * padding, using a fixed key and IV read as UTF-8 bytes. Both methods write through a CryptoStream
 * into memory and return null when anything inside their try block fails, so callers must check
 * for null.
 */
using System;  
using System.Text;  
using System.Security.Cryptography;  
using System.IO;  
  
namespace Cryptography  
{  
 public class DES  
 {  
    #region ========加密========  
      
    private static string Key
    {
     get { return "KEY_HERE"; }
    }
    private static string IV
    {
     get { return "IV_PLACEHOLDER16"; }
    }
  
      public static string DESEncrypt(string plainStr)  
      {  
       byte[] key = Encoding.UTF8.GetBytes(Key);  
       byte[] iv = Encoding.UTF8.GetBytes(IV);
       byte[] inputByteArray = Encoding.UTF8.GetBytes(plainStr);  
       string returnStr = null;
       DESCryptoServiceProvider des = new DESCryptoServiceProvider();  
       try  
       {  
        using (MemoryStream mStream = new MemoryStream())  
        {  
         using (CryptoStream cStream = new CryptoStream(mStream, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))  
         {  
          cStream.Write(inputByteArray, 0, inputByteArray.Length);  
          // Writes the final padded block; without it the last partial block would be missing from
          // mStream.
          cStream.FlushFinalBlock();  
          returnStr = Convert.ToBase64String(mStream.ToArray());  
         }  
        }  
       }  
       catch{}  
       des.Clear();  
       return returnStr;  
      }  
  
    #endregion  
  
    #region ========解密========  
  
      public static string DESDecrypt(string encryptStr)  
      {  
       byte[] key = Encoding.UTF8.GetBytes(Key);
       byte[] iv = Encoding.UTF8.GetBytes(IV);
       // Base64 parsing sits outside the try, so malformed input throws to the caller instead of
       // returning null.
       byte[] inputByteArray = Convert.FromBase64String(encryptStr);  
       string returnStr = null;  
       DESCryptoServiceProvider des = new DESCryptoServiceProvider();  
       try  
       {  
        using (MemoryStream mStream = new MemoryStream())  
        {  
         using (CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(key, iv), CryptoStreamMode.Write))  
         {  
          cStream.Write(inputByteArray, 0, inputByteArray.Length);  
          cStream.FlushFinalBlock();  
          // Decrypted bytes are read back as UTF-8, the inverse of DESEncrypt's input encoding.
          returnStr = Encoding.UTF8.GetString(mStream.ToArray());  
         }  
        }  
       }  
       catch{}  
       des.Clear();  
       return returnStr;  
      }  
  
    #endregion  
 }  
}
