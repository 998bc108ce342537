/*
 * Represents a 32×16 occupancy grid as 16 row words of 32 bits, with column 0 in each word's
 * highest bit. SetBox ORs in boxes given in normalized coordinates and SetBoxForClient ORs in
 * boxes given in grid coordinates. IsHit tests two grids for any shared cell, and GetBase64 and
 * SetBase64 move the 64 bytes to and from text.
 */
using System;
using System.Linq;
using System.Text;
using CommonLibrary;
using System.Windows.Controls;

namespace CommonLibrary
{
    public class ObjHitmap32x32
    {
        /// <summary>
        /// Element y is row y of the grid; bit (31 - x) set means cell x in that row is occupied.
        /// </summary>
        public UInt32[] lstHitmap = new UInt32[16];
        public ObjHitmap32x32()
        {
            lstHitmap.Initialize();
        }

        public string GetBase64()
        {
            // Each word becomes 4 bytes in the machine's byte order, giving 64 bytes and an
            // 88-character string; SetBase64 reads them back the same way.
            byte[] bytes = lstHitmap.SelectMany(u => BitConverter.GetBytes(u)).ToArray();
            return System.Convert.ToBase64String(bytes);
        }

        public void SetBase64(string strBase64)
        {
            // The decoded data must hold at least 64 bytes or BitConverter throws. Extra bytes are
            // ignored, and all 16 rows are overwritten rather than merged.
            byte[] bytes = System.Convert.FromBase64String(strBase64);

            int nWordCnt = 0;
            for (int i = 0; i < 16; i++)
            {
                lstHitmap[i] = BitConverter.ToUInt32(bytes, nWordCnt);
                nWordCnt = nWordCnt + 4;
            }
        }

        public void SetBox(double left, double top, double right, double bottom)
        {
            // Coordinates are fractions of the frame, scaled to 32 columns and 16 rows and
            // truncated toward zero. For example, left 0.25 and right 0.5 give columns 8 through
            // 16, and top 0.5 and bottom 1.0 give rows 8 through 16, of which the loop reaches
            // rows 8 to 15.
            Int32 objxLeft = (Int32)(left * 32);
            Int32 objyTop = (Int32)(top * 16);
            Int32 objxRight = (Int32)(right * 32);
            Int32 objyBottom = (Int32)(bottom * 16);

            int width = objxRight - objxLeft;
            int height = objyBottom - objyTop;
            // A box narrower than one column or shorter than one row after truncation adds
            // nothing, even when the input box is not empty.
            if (width <= 0) return;
            if (height <= 0) return;

            uint wordWidth = 0;
            uint startBit = 0x80000000;

            for (int x = 0; x < 32; x++)
            {
                // Both ends are inclusive, so the right and bottom cells are marked too. The same
                // column mask is ORed into every selected row, adding to earlier boxes.
                if (x >= objxLeft && x <= objxRight)
                    wordWidth |= (startBit >> x);
            }
            for (int y = 0; y < 16; y++)
            {
                if (y >= objyTop && y <= objyBottom)
                    lstHitmap[y] |= wordWidth;
            }

        }

        //10% 그리드(10x10)에서의 Bounding Box Calculation, SetBox 호출 시 Ceiling에 의해 Box크기와 Hit 불일치 O/X.
        public void SetBoxForClient(double left, double top, double right, double bottom)
        {
            uint wordWidth = 0;
            uint startBit = 0x80000000;

            for (int x = 0; x < 32; x++)
            {
                // Bounds are compared as doubles with no scaling and no empty check, so left 2.5
                // and right 5 mark columns 3 to 5, and a box with left above right marks nothing.
                if (x >= left && x <= right)
                {
                    wordWidth |= (startBit >> x);
                }
            }
            for (int y = 0; y < 16; y++)
            {
                if (y >= top && y <= bottom)
                {
                    lstHitmap[y] |= wordWidth;
                }
            }
        }

        //Hitmap Hit 함수.
        public bool IsHit(ObjHitmap32x32 box)
        {
            for (int i = 0; i < 16; i++)
            {
                // Rows are compared pairwise, so a hit means both grids occupy at least one same
                // cell; two empty grids never hit.
                if ((lstHitmap[i] & box.lstHitmap[i]) != 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
