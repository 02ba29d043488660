// Stand-in for the native bitstream encoder that part 001 holds a pointer to; it encodes nothing.
public struct C_BitstreamEncoder
{
}
