/*
 * Marker bytes for frame start, frame end and escaping.
 */
namespace SiteAnalyzerAdapter
{
    public class Consts
    {
        public const byte STX						= 0xA1;
	    public const byte ETX						= 0xA3;
        public const byte CHX                       = 0xA2;
    };
}
