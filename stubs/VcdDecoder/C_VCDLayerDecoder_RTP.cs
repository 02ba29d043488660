// Stand-in for the native VCD layer decoder that part 001 reaches through a pointer. It reads no
// proprietary format, only the stand-ins' own payload, which the camera stand-in sends:
//   byte N, then N objects of (uint32 id little-endian, byte left, top, right, bottom on a 0..255 grid);
//   byte M, then M counters of (byte counter id, uint32 value little-endian);
//   byte tracker mode (0 none, 1 off, 2 auto, 3 click).
// Anything shorter than it says is refused.
public unsafe struct C_VCDLayerDecoder_RTP
{
    public const int MaxObjects = 64;
    public const int MaxCounters = 32;

    public int ObjectCount;
    public fixed uint ObjectIds[MaxObjects];
    public fixed byte Boxes[MaxObjects * 4];
    public int CounterCount;
    public fixed byte CounterIds[MaxCounters];
    public fixed uint CounterValues[MaxCounters];
    public byte TrackerMode;

    /// <summary>Reads one payload; false when it is cut short or holds more than fits.</summary>
    public bool Decode(byte* data, int length)
    {
        int pos = 0;
        if (length < 1 || data[0] > MaxObjects)
            return false;
        int objects = data[pos++];
        if (length < pos + objects * 8 + 1)
            return false;
        for (int i = 0; i < objects; i++, pos += 8)
        {
            ObjectIds[i] = (uint)(data[pos] | data[pos + 1] << 8 | data[pos + 2] << 16 | data[pos + 3] << 24);
            for (int b = 0; b < 4; b++)
                Boxes[i * 4 + b] = data[pos + 4 + b];
        }
        int counters = data[pos++];
        if (counters > MaxCounters || length < pos + counters * 5 + 1)
            return false;
        for (int i = 0; i < counters; i++, pos += 5)
        {
            CounterIds[i] = data[pos];
            CounterValues[i] = (uint)(data[pos + 1] | data[pos + 2] << 8 | data[pos + 3] << 16 | data[pos + 4] << 24);
        }
        TrackerMode = data[pos];
        ObjectCount = objects;
        CounterCount = counters;
        return true;
    }
}
