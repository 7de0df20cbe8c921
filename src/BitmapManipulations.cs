/*
 * Edits 24-bit RGB bitmaps at the pixel level through locked memory: it fills the whole image,
 * paints one column, shifts every row one pixel left, copies one sampled source pixel per row into
 * the rightmost destination column, and marks points red. Each method locks the full bitmap as
 * Format24bppRgb and writes raw bytes in B, G, R order, stepping one stride per row. It then
 * unlocks the bitmap before returning. ShiftLeft leaves the rightmost column as a duplicate of its
 * old neighbour, and that is the column CopyFromPointList overwrites.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace IrregularSlitScan {
    public class BitmapManipulations {
        /// <summary>
        /// RtlMoveMemory allows the source and destination ranges to overlap, which ShiftLeft needs
        /// because it moves each row onto itself, offset by 3 bytes.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "RtlMoveMemory")]
        private extern static unsafe void MoveMemory(void* desination, void* source, int length);

        public static unsafe void Color(Bitmap bm, byte R, byte G, byte B) {
            var bmData = bm.LockBits(new Rectangle(0, 0,
                               bm.Width, bm.Height),
                   System.Drawing.Imaging.ImageLockMode.ReadWrite,
                   PixelFormat.Format24bppRgb);
            int lineLimit = bmData.Height;             //高度
            int columnLimit = bmData.Width;             //寬度
            // These are the padding bytes after each row's pixels. For example, width 5 gives 15
            // pixel bytes; with a stride of 16, nOffset is 1.
            int nOffset = bmData.Stride - bm.Width * 3; //修正係數
            byte* p = (byte*)bmData.Scan0;              //記憶體起始位址
            //line
            for (int y = 0; y < lineLimit; y++) {
                //column
                for (int x = 0; x < columnLimit; x++) {
                    *p++ = B;                        //輸出像素 B數值
                    *p++ = G;                            //輸出像素 G數值
                    *p++ = R;                        //輸出像素 R數值
                }
                // This skips the row padding so p lands on the first pixel of the next row.
                p += nOffset;
            }
            bm.UnlockBits(bmData);
        }

        public static unsafe void ColorVerticalLine(Bitmap bm, int column, byte R, byte G, byte B) {
            var bmData = bm.LockBits(new Rectangle(0, 0,
                               bm.Width, bm.Height),
                   System.Drawing.Imaging.ImageLockMode.ReadWrite,
                   PixelFormat.Format24bppRgb);
            int lineLimit = bmData.Height;             //高度
            int nOffset = bmData.Stride;                //修正係數
            byte* p = (byte*)bmData.Scan0;              //記憶體起始位址
            // Nothing checks column here, so it must lie in 0..Width-1 or the writes land outside
            // the column.
            p += column * 3;
            //line
            for (int y = 0; y < lineLimit; y++) {
                *p++ = B;                        //輸出像素 B數值
                *p++ = G;                            //輸出像素 G數值
                *p++ = R;                        //輸出像素 R數值
                // After writing 3 bytes, advancing stride minus 3 returns p to the same column on
                // the next row.
                p += nOffset - 3;
            }
            bm.UnlockBits(bmData);
        }

        public static unsafe void ShiftLeft(Bitmap bm) {
            var bmData = bm.LockBits(new Rectangle(0, 0,
                               bm.Width, bm.Height),
                   System.Drawing.Imaging.ImageLockMode.ReadWrite,
                   PixelFormat.Format24bppRgb);
            IntPtr Scan0 = bmData.Scan0;
            int stride = bmData.Stride;
            // Only Width-1 pixels move. For width 4, bytes 3..11 go to 0..8, and pixel 3 keeps its
            // old value.
            int byteCountInRow = 3 * (bm.Width - 1);
            int lastRow = bmData.Height - 1;
            // Each row is moved on its own, so going bottom to top gives the same result as any
            // other order.
            for(int i = lastRow; i >= 0; i--) {
                byte* leftShiftPtr = (byte*)Scan0 + i * stride;
                MoveMemory(leftShiftPtr, leftShiftPtr + 3, byteCountInRow);
            }
            bm.UnlockBits(bmData);
        }

        public static unsafe void CopyFromPointList(Bitmap source, Bitmap destination, List<Point> points) {
            var sourceData = source.LockBits(
                new Rectangle(0, 0, source.Width, source.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                PixelFormat.Format24bppRgb);
            var destinationData = destination.LockBits(
                new Rectangle(0, 0, destination.Width, destination.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                PixelFormat.Format24bppRgb);

            IntPtr sourcePtr = sourceData.Scan0;
            IntPtr destinationPtr = destinationData.Scan0;
            int sourceStride = sourceData.Stride;
            int destinationStride = destinationData.Stride;

            int lineLimit = destination.Height;
            // This is the index of the rightmost column, the only one written in the destination.
            int columnLimit = destination.Width-1;

            // Each destination row takes one point. Copying stops at the smaller of the height and
            // the point count, and any later rows stay unchanged.
            for (int y =0; y < lineLimit && y < points.Count; ++y) {
                int pointY = points[y].Y;
                int pointX = points[y].X;
                // Points are not checked against the source bounds here, so each one must lie
                // inside the source bitmap.
                byte* sourceLineScan = (byte*)sourcePtr + pointY * sourceStride + pointX * 3;
                byte* destinationLineScan = (byte*)destinationPtr + y * destinationStride + columnLimit * 3;
                *destinationLineScan++ = *sourceLineScan++;
                *destinationLineScan++ = *sourceLineScan++;
                *destinationLineScan = *sourceLineScan;
            }

            // Both bitmaps stay locked until the whole copy is done.
            source.UnlockBits(sourceData);
            destination.UnlockBits(destinationData);
        }

        public static unsafe void DrawPoints(Bitmap source, List<Point>points) {
            var sourceData = source.LockBits(
                new Rectangle(0, 0, source.Width, source.Height),
                System.Drawing.Imaging.ImageLockMode.ReadWrite,
                PixelFormat.Format24bppRgb);
            int pointX, pointY;

            IntPtr sourcePtr = sourceData.Scan0;
            int sourceStride = sourceData.Stride;
            int lastLine = sourceData.Height - 1;
            int lastColumn = sourceData.Width - 1;
            for (int i = 0; i < points.Count; i++) {
                pointX = points[i].X;
                pointY = points[i].Y;
                // Points outside the bitmap are skipped rather than written.
                if (pointX >= 0 && pointY >= 0 && pointX <= lastColumn && pointY <= lastLine) {
                    // The bytes written are B=0, G=0, R=255, which makes the pixel pure red.
                    byte* sourceDataPointer = (byte*)sourcePtr + pointY * sourceStride + pointX * 3;
                    *sourceDataPointer++ = 0;
                    *sourceDataPointer++ = 0;
                    *sourceDataPointer = 255;
                }
            }
            source.UnlockBits(sourceData);
        }
    }
}
