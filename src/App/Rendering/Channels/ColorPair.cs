/*
 * Holds two color values, with an alpha byte and a mode byte between them.
 */
namespace App.Rendering.Channels
{
    internal struct ColorPair
    {
        public xfSVZb1xU451iEL5pZq.ColorValue Color;
        public byte Alpha;
        public byte Mode;
        public xfSVZb1xU451iEL5pZq.ColorValue Highlight;
    }
}
