 
namespace ComponentAce.Compression.Libs.zlib
{
	/// <summary>
	/// Adler32 computing class for data integrity verification.
	/// </summary>
	internal sealed class Adler32
	{
		// largest prime smaller than 65536
		private const int BASE = 65521; 
		// NMAX is the largest n such that 255n(n+1)/2 + (n+1)(BASE-1) <= 2^32-1
		private const int NMAX = 5552;

		/// <summary>
		/// Calculate the Adler32 checksum for an input buffer.
		/// </summary>
		/// <param name="adler">Previous update of the checksum if any.</param>
		/// <param name="buf">Input buffer</param>
		/// <param name="index">Offset in the buffer where input data starts</param>
		/// <param name="len">Length of input data</param>
		/// <returns>Updated checksum value.</returns>
		internal long adler32(long adler, byte[] buf, int index, int len)
		{
			// A null buffer returns 1, the Adler-32 start value, and ignores the adler passed in.
			if (buf == null) return 1L;

			// s1 is the low 16 bits and s2 the high 16 bits of the running checksum.
			long s1 = adler & 0xffff;
			long s2 = (adler >> 16) & 0xffff;

			while (len > 0)
			{
				// At most NMAX bytes are summed before the modulo, keeping the sums within 32
				// bits.
				int k = len < NMAX?len:NMAX;
				len -= k;
				// Unrolled loop over 16 bytes; the do-while handles the remainder.
				while (k >= 16)
				{
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					s1 += buf[index++]&0xff; s2 += s1;
					k -= 16;
				}
				if (k != 0) do
				{
						s1 += buf[index++]&0xff; s2 += s1;
					}
					while (--k != 0);
				s1 %= BASE;
				s2 %= BASE;
			}
			// For example, adler 1 over bytes {1,2} gives s1=4 and s2=6, so the result is
			// (6<<16)|4 = 393220.
			return (s2 << 16) | s1;
		}
	}
}
