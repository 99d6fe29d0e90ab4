/*
 * Compresses byte arrays with zlib-format deflate at the highest level and inflates them back,
 * doing all work in memory streams; byteDecompress is the inverse of byteCompress.
 */
using UnityEngine;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.Zip.Compression;

public class DataCompressor {

    //　byte配列を圧縮
    public static byte[] byteCompress(byte[] data)
    {
       
Debug.LogWarning(data.Length);

        Deflater deflater = new Deflater(Deflater.BEST_COMPRESSION);
        using (var memStream = new System.IO.MemoryStream())
        {
            using (DeflaterOutputStream outStream = new DeflaterOutputStream(memStream, deflater))
            {
                outStream.Write(data, 0, data.Length);
                // Finish flushes the deflater's buffered data and writes the stream trailer, so it
                // must run before memStream.ToArray or the copy is truncated.
                outStream.Finish();
                byte[] bytes = memStream.ToArray();

Debug.LogWarning(bytes.Length);

                return bytes;
            }
        }
    }
    
    //　解凍後のデータを配列に保持
    public static byte[] byteDecompress(byte[] data)
    {

        //　inflaterを用いて解凍
        Inflater inf = new Inflater();
        // The default Inflater expects the zlib header that byteCompress writes.
        using (var inStream = new InflaterInputStream(new MemoryStream(data), inf))
        {
            using(var memStream = new MemoryStream())
            {
                int amount = 0;
                byte[] outBuffer = new byte[1024];
                // Read returns 0 only at the end of the inflated stream, so output of any size is
                // copied over in chunks of at most 1024 bytes.
                while((amount=inStream.Read(outBuffer,0,outBuffer.Length))>0)
                {
                    memStream.Write(outBuffer,0,amount);
                }
                return memStream.ToArray();
            }
        }
     
    }



}
