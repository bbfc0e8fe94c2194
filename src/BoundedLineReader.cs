/*
 * Splits a stream into newline-terminated UTF-8 lines, keeping leftover bytes buffered so each
 * ReadAsync resumes after the last newline; calls must not overlap, as they share _start and _end.
 */
using System.Text;
namespace ComputerUse.WindowsHost;
internal sealed class BoundedLineReader
{
    private Stream _stream;
    private int _maxBytes;
    private readonly byte[] _buffer=new byte[65536];
    private int _start;
    private int _end;
    public BoundedLineReader(Stream stream,int maxBytes)
    {
        _stream=stream; _maxBytes=maxBytes;
    }
    internal async Task<string?> ReadAsync(CancellationToken cancellation)
    {
        var line=new MemoryStream();
        try
        {
            do
            {
                for(int i=_start;i<_end;i++)
                {
                    if(_buffer[i]==10)
                    {
                        line.Write(_buffer,_start,i-_start);
                        _start=i+1;
                        if(line.Length>_maxBytes) throw new IOException("IPC line exceeds transport limit.");
                        // Strict decoding throws on invalid UTF-8; a carriage return before the
                        // newline stays in the string.
                        return new UTF8Encoding(false,true).GetString(line.ToArray());
                    }
                }
                line.Write(_buffer,_start,_end-_start);
                // Checked per chunk, so a line without a newline cannot grow unbounded.
                if(line.Length>_maxBytes) throw new IOException("IPC line exceeds transport limit.");
                _start=0;
                _end=await _stream.ReadAsync(_buffer,cancellation);
            }while(_end>0);
            // End of stream mid-line is an error; null signals a clean end.
            if(line.Length>0) throw new IOException("Incomplete IPC line.");
            return null;
        }
        finally{line.Dispose();}
    }
}
