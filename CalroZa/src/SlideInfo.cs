/*
 * Holds slide width and height plus header, footer and text watermark frame measurements as
 * floats, all zero until set.
 */
using Microsoft.Office.Core;

namespace CalroZa
{
    class SlideInfo
    {
        public float     slideWidth;
        public float     slideHeight;
        public float     headerFrameHeight;
        public float     footerFrameTop;
        public float     footerFrameHeight;
        public float     textWatermarkFrameTop;
        public float     textWatermarkFrameHeight;
    }
}
