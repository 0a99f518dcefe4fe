/*
 * Converts between UTF-8 text and a GZip payload prefixed with a 4-byte length header, either as
 * raw bytes or as Base64 text, and uses that to store a SecReportDataSet as compressed XML. The
 * compress methods put the uncompressed UTF-8 byte count in bytes 0–3, written with BitConverter
 * in machine byte order, followed by the GZip stream. The decompress methods read that count to
 * size the output buffer and inflate the remaining bytes. The two dataset methods wrap this around
 * the dataset's GetXml and ReadXml. Errors are rethrown wrapped in a message, except in the
 * dataset reader, which logs and returns.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using CalnoRix.General;
using System.Data;
using System.Text;

public static class sxCompress
{
    /// <summary>
    /// Returns Base64 of [4-byte UTF-8 length][GZip data]; for example, "abc" is 3 UTF-8 bytes, so
    /// the header holds 3. Null text makes GetBytes throw, and this surfaces as the wrapped
    /// exception.
    /// </summary>
    public static string CompressString2String(string text)
    {
        try
        {
            byte[] buff = System.Text.Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();
            // leaveOpen is true so ms stays usable after the using block disposes the GZip stream;
            // that dispose flushes the last compressed block, so ms must be read only afterwards.
            using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
            {
                zip.Write(buff, 0, buff.Length);
            }

            // Rewinds to the start before the compressed bytes are copied out.
            ms.Position = 0;
            MemoryStream outStream = new MemoryStream();

            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            // The buffer is 4 bytes longer than the data: compressed bytes go at offset 4 and the
            // original length at 0–3. The length counts UTF-8 bytes, not characters, so "é" is
            // stored as 2.
            byte[] gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(buff.Length), 0, gzBuffer, 0, 4);
            return Convert.ToBase64String(gzBuffer);
        }
        catch (Exception ex)
        {
            throw new Exception("An unexcpected error was occured during Compress string." ,ex );
        }
    }

    /// <summary>
    /// Same layout as CompressString2String, but returned as raw bytes without Base64;
    /// DecompressArr2String reads it back.
    /// </summary>
    public static byte[] CompressString2Arr(string text)
    {
        try
        {
            byte[] buff = System.Text.Encoding.UTF8.GetBytes(text);
            MemoryStream ms = new MemoryStream();
            using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Compress, true))
            {
                zip.Write(buff, 0, buff.Length);
            }

            ms.Position = 0;
            MemoryStream outStream = new MemoryStream();

            byte[] compressed = new byte[ms.Length];
            ms.Read(compressed, 0, compressed.Length);

            byte[] gzBuffer = new byte[compressed.Length + 4];
            System.Buffer.BlockCopy(compressed, 0, gzBuffer, 4, compressed.Length);
            System.Buffer.BlockCopy(BitConverter.GetBytes(buff.Length), 0, gzBuffer, 0, 4);
            return gzBuffer;
        }
        catch (Exception ex)
        {
          
            throw new Exception("An unexcpected error was occured during Compress string.", ex);
             
        }
    }

    /// <summary>
    /// Reverses CompressString2String: Base64-decodes, reads the length header, then inflates
    /// everything from offset 4 on.
    /// </summary>
    public static string DecompressString2String(string compressedText)
    {
        try
        {

            byte[] gzBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream ms = new MemoryStream())
            {
                // The header gives the exact decompressed size, and the output buffer is allocated
                // from it.
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                int toRead = gzBuffer.Length;
                ms.Write(gzBuffer, 4, toRead - 4);

                byte[] buff = new byte[msgLength];
                ms.Position = 0;
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    // Read can return fewer bytes than requested, so this loops until the buffer
                    // is full or the stream ends; if the stream ends early, the remaining bytes
                    // stay zero.
                    while (offset < buff.Length && (read = zip.Read(buff, offset, buff.Length - offset)) > 0)
                        offset += read;
                }

                return System.Text.Encoding.UTF8.GetString(buff);

            }           
        }
        catch (Exception ex)
        {
            throw new Exception("An unexcpected error was occured during Decompress string.", ex);
        }
    }

    /// <summary>
    /// Byte-array counterpart used by GetDataSetFromCompressedByteArray; the input needs at least
    /// the 4 header bytes.
    /// </summary>
    public static string DecompressArr2String(Byte[] gzBuffer)
    {
        try
        {
            using (MemoryStream ms = new MemoryStream())
            {
                int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                int toRead = gzBuffer.Length;
                ms.Write(gzBuffer, 4, toRead - 4);

                byte[] buff = new byte[msgLength];
                ms.Position = 0;
                using (System.IO.Compression.GZipStream zip = new System.IO.Compression.GZipStream(ms, System.IO.Compression.CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    while (offset < buff.Length && (read = zip.Read(buff, offset, buff.Length - offset)) > 0)
                        offset += read;
                }

                return System.Text.Encoding.UTF8.GetString(buff);

            }
        }
        catch (Exception ex)
        {
            throw new Exception("An unexcpected error was occured during Decompress string.", ex);
        }
    }

    public static Byte[] GetCompressedByteArrayFromDataSet(SecReport.Core.DataSets.SecReportDataSet dsDataSet)
    {
        try
        {
            Byte[] arrCompressedBuffer = null;
            // A null dataset yields null rather than an empty payload.
            if (dsDataSet == null) return arrCompressedBuffer;

            // The dataset is serialised with GetXml, which writes data without schema, and the
            // result is compressed with the length-header layout.
            arrCompressedBuffer = sxCompress.CompressString2Arr(dsDataSet.GetXml());

            return arrCompressedBuffer;
        }
        catch (Exception ex)
        {

            throw new Exception("An unexcpected error was occured during Get Compressed ByteArray From DataSet.", ex);
        }
    }

    /// <summary>
    /// Null input returns null; otherwise the result is a new dataset filled from the decompressed
    /// XML.
    /// </summary>
    public static SecReport.Core.DataSets.SecReportDataSet GetDataSetFromCompressedByteArray(Byte[] arrCompressedBuffer)
    {
        // Created before the try so the catch path can still return it: on any failure the caller
        // gets this dataset, empty or partly filled, instead of an exception.
        SecReport.Core.DataSets.SecReportDataSet dsSR = new SecReport.Core.DataSets.SecReportDataSet();
        try
        {
            if (arrCompressedBuffer == null)
                 return null;

            string sXml = sxCompress.DecompressArr2String(arrCompressedBuffer);

            System.IO.StringReader sr = new System.IO.StringReader(sXml);

            dsSR.ReadXml(sr);
            return dsSR;

        }
        catch (Exception ex)
        {
            // The failure is written to the event log under the source "SecReport" as a warning;
            // if logging also fails, that error is ignored.
            try
            {
                string sErr =  "Report Decompression - empty report or error during decompression.\n" + ex.Message;
                EventLog.WriteEntry("SecReport", "\n" + sErr, EventLogEntryType.Warning);

            }
            catch { }
        }
        
        return dsSR;
    }
}
