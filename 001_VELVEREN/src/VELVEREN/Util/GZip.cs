/*
 * Provides the same string-to-Base64 compression pair as the BZip2 helper, but in the GZip format
 * from SharpZipLib. Compress UTF-8-encodes the text, gzips it into a memory stream and
 * Base64-encodes the bytes; Decompress Base64-decodes, inflates through GZipInputStream and
 * decodes UTF-8 chunk by chunk. Errors are logged and yield null, and both methods dispose their
 * streams in finally blocks whether or not an error occurred.
 */
using System;
using ICSharpCode.SharpZipLib.GZip;
using UnityEngine;

namespace VELVEREN.Util
{
    public class GZip
    {
        public GZip()
        {
        }

        /// <summary>
        /// 字符串的压缩
        /// </summary>
        /// <param name="sBuffer">需压缩的字符串</param>
        /// <returns>压缩后的字符串</returns>
        public static string Compress(string sBuffer)
        {
            string sReturn = null;
            System.IO.MemoryStream ms = null;
            GZipOutputStream gzipOut = null;

            try
            {
                ms = new System.IO.MemoryStream();
                gzipOut = new GZipOutputStream(ms);
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(sBuffer);

                // Keeps ms open when gzipOut is closed, so ms.ToArray below still reads the
                // finished data and ms is disposed separately in finally.
                gzipOut.IsStreamOwner = false;
                gzipOut.Write(buffer, 0, buffer.Length);
                // Close must come before ToArray because it writes the remaining compressed data
                // and the GZip trailer.
                gzipOut.Close();
                byte[] outBuffer = ms.ToArray();

                sReturn = System.Convert.ToBase64String(outBuffer);
            }
            catch (Exception e)
            {
                Debug.LogError("GZip compress error : "+e.ToString());
            }
            finally
            {
                if (gzipOut != null)
                {
                    gzipOut.Dispose();
                    gzipOut = null;
                }

                if (ms != null)
                {
                    ms.Dispose();
                    ms = null;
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
            string sReturn = null;
            System.Text.StringBuilder sOutBuffer = new System.Text.StringBuilder();
            System.IO.MemoryStream ms = null;
            GZipInputStream gzipStream = null;

            try
            {
                ms = new System.IO.MemoryStream(Convert.FromBase64String(compbytes));
                gzipStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(ms);
                byte[] bytesBuffer = new byte[4096];
                // A Decoder keeps state between calls, so a multi-byte UTF-8 character split
                // across two 4096-byte reads still decodes correctly.
                System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                // Sized with GetMaxCharCount so one full byte buffer always fits; 4096 bytes give
                // room for 4097 chars.
                char[] charsBuffer = new char[System.Text.Encoding.UTF8.GetMaxCharCount(bytesBuffer.Length)];

                int readBytes = 0;
                do
                {
                    readBytes = gzipStream.Read(bytesBuffer, 0, bytesBuffer.Length);
                    if (readBytes > 0)
                    {
                        int charCount = decoder.GetChars(bytesBuffer, 0, readBytes, charsBuffer, 0);
                        sOutBuffer.Append(charsBuffer, 0, charCount);
                    }
                } while (readBytes > 0);
                sReturn = sOutBuffer.ToString();
            }
            catch (Exception e)
            {
                Debug.LogError("GZip decompress error : "+e.ToString());
            }
            finally
            {
                if (ms != null)
                {
                    ms.Dispose();
                    ms = null;
                }

                if (gzipStream != null)
                {
                    gzipStream.Dispose();
                    gzipStream = null;
                }
            }

            return sReturn;
        }
    }
}
