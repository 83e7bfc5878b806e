/*
 * Turns text into a compact printable form and back: Compress UTF-8-encodes a string,
 * BZip2-compresses it with SharpZipLib and Base64-encodes the bytes, and Decompress undoes those
 * steps in reverse order. Neither method lets an exception escape; failures are logged through
 * Unity's Debug.LogError and the method returns null. Strings from Compress must go back through
 * this class's Decompress.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.BZip2;
using UnityEngine;

namespace VELVEREN.Util
{
    public class BZip2
    {
        public BZip2()
        {
        }

        /// <summary>
        /// 字符串的压缩
        /// </summary>
        /// <param name="sBuffer">需压缩的字符串</param>
        /// <returns>压缩后的字符串</returns>
        public static string Compress(string sBuffer)
        {
            byte[] outBuffer = null;
            string sReturn = null;

            try
            {
                // A null sBuffer makes GetBytes throw, which the catch logs, so the method returns
                // null.
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(sBuffer);
                using (System.IO.MemoryStream memStream = new System.IO.MemoryStream())
                {
                    using (BZip2OutputStream bzip2Output = new BZip2OutputStream(memStream))
                    {
                        bzip2Output.Write(buffer, 0, buffer.Length);
                        bzip2Output.Flush();
                        // Closing the BZip2 stream writes its final data; MemoryStream.ToArray
                        // still works after its stream is closed, so reading it here is valid.
                        bzip2Output.Close();
                        outBuffer = memStream.ToArray();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError("BZip2 compress error : "+e.ToString());
            }
            finally
            {
                // outBuffer is set only when compression finished, so any failure leads to a null
                // return.
                if (outBuffer != null)
                {
                    sReturn = System.Convert.ToBase64String(outBuffer);
                }
            }

            return sReturn;
        }
        /// <summary>
        /// 字符串的解压
        /// </summary>
        /// <param name="compbytes">需解压的字符串</param>
        /// <returns>解压后的字符串</returns>
        public static string Decompress(string compbytes)
        {
            byte[] outBuffer = null;
            string sReturn = null;

            try
            {
                // Invalid Base64 throws FormatException here and corrupt BZip2 data throws during
                // the copy; both are logged and give null.
                byte[] tmpBuffer = System.Convert.FromBase64String(compbytes);
                using (System.IO.MemoryStream memStream = new System.IO.MemoryStream(tmpBuffer))
                using (BZip2InputStream bzin = new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(memStream))
                using (MemoryStream memo = new MemoryStream())
                {
                        // Copies the decompressed bytes in 4096-byte chunks until the BZip2 stream
                        // reports end of data, then flushes memo.
                        StreamUtils.Copy(bzin, memo, new byte[4096]);
                    outBuffer = memo.ToArray();

                    bzin.Close();
                    memStream.Close();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("BZip2 decompress error : "+e.ToString());
            }
            finally
            {
                if (outBuffer != null)
                {
                    sReturn = System.Text.Encoding.UTF8.GetString(outBuffer, 0, outBuffer.Length);
                }
            }

            return sReturn;
        }
        
    }
}
