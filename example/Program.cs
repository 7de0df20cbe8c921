/*
 * Builds a slit-scan image: each input frame is sampled along a path read from a text file and
 * becomes one column of the result, and the first frame is also saved with the path marked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace IrregularSlitScan {
    class Program {
        static void Main(string[] args) {
            if (args.Length < 4) {
                Console.WriteLine("mono example/bin/Debug/net48/Example.exe points.txt result.png preview.png frame1.png [frame2.png ...]");
                return;
            }
            // The path, one "x,y" per line.
            var points = new List<Point>();
            foreach (var line in File.ReadAllLines(args[0])) {
                var xy = line.Split(',');
                points.Add(new Point(int.Parse(xy[0]), int.Parse(xy[1])));
            }
            // One column per frame, one row per path point.
            var result = new Bitmap(args.Length - 3, points.Count, PixelFormat.Format24bppRgb);
            BitmapManipulations.Color(result, 0, 0, 0);
            for (int i = 3; i < args.Length; i++) {
                var frame = new Bitmap(args[i]);
                // Shifting before copying puts the frames in order from left to right: with three
                // frames, the first is copied into column 2, then moved to column 1 and finally to
                // column 0.
                BitmapManipulations.ShiftLeft(result);
                BitmapManipulations.CopyFromPointList(frame, result, points);
                if (i == 3) {
                    // The path is drawn only after the copy, so the marks never reach the result.
                    BitmapManipulations.DrawPoints(frame, points);
                    frame.Save(args[2], ImageFormat.Png);
                }
                frame.Dispose();
            }
            result.Save(args[1], ImageFormat.Png);
        }
    }
}
