// Stand-in for ArcObjects and ArcMap, not the real library: the symbols and colours that the
// add-in sets, kept in memory, and a random colour ramp.
using System;
using System.Collections.Generic;

namespace ESRI.ArcGIS.Display
{
    /// <summary>
    /// Red, Green and Blue sit on IColor here, whereas in ArcObjects IColor carries the packed RGB
    /// value and those three belong to IRgbColor; the fill style enum has only the solid style.
    /// </summary>
    public interface ISymbol
    {
    }

    public interface IColor
    {
        int Red { get; }
        int Green { get; }
        int Blue { get; }
    }

    public interface ILineSymbol
    {
        double Width { get; set; }
    }

    public enum esriSimpleFillStyle
    {
        esriSFSSolid
    }

    public interface ISimpleFillSymbol
    {
        esriSimpleFillStyle Style { get; set; }
        /// <summary>
        /// Outline has no setter here; ArcObjects lets a fill symbol's outline be replaced.
        /// </summary>
        ILineSymbol Outline { get; }
        IColor Color { get; set; }
    }

    public interface IEnumColors
    {
        void Reset();
        IColor Next();
    }

    public interface IRandomColorRamp
    {
        int StartHue { get; set; }
        int EndHue { get; set; }
        int MinSaturation { get; set; }
        int MaxSaturation { get; set; }
        int MinValue { get; set; }
        int MaxValue { get; set; }
        bool UseSeed { get; set; }
        int Seed { get; set; }
        int Size { get; set; }
        void CreateRamp(out bool ok);
        IEnumColors Colors { get; }
    }

    public class SimpleFillSymbolClass : ISimpleFillSymbol, ISymbol
    {
        public esriSimpleFillStyle Style { get; set; }
        public ILineSymbol Outline { get; } = new LineSymbol();
        public IColor Color { get; set; }
    }

    internal class LineSymbol : ILineSymbol, ISymbol
    {
        public double Width { get; set; }
    }

    internal class RgbColor : IColor
    {
        public int Red { get; set; }
        public int Green { get; set; }
        public int Blue { get; set; }
    }

    /// <summary>
    /// Makes Size colours with hue, saturation and value (percent) drawn between their bounds,
    /// from a generator seeded with Seed when UseSeed is set, and hands them out in order.
    /// </summary>
    public class RandomColorRamp : IRandomColorRamp, IEnumColors
    {
        private readonly List<IColor> colors = new List<IColor>();
        private int next;

        public int StartHue { get; set; }
        public int EndHue { get; set; }
        public int MinSaturation { get; set; }
        public int MaxSaturation { get; set; }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        public bool UseSeed { get; set; }
        public int Seed { get; set; }
        public int Size { get; set; }
        public IEnumColors Colors { get { return this; } }

        public void CreateRamp(out bool ok)
        {
            Random random = UseSeed ? new Random(Seed) : new Random();
            colors.Clear();
            for (int i = 0; i < Size; i++)
            {
                double hue = Between(random, StartHue, EndHue) % 360 / 60;
                double value = Between(random, MinValue, MaxValue) / 100;
                double chroma = value * Between(random, MinSaturation, MaxSaturation) / 100;
                double x = chroma * (1 - Math.Abs(hue % 2 - 1));
                double[] rgb = hue < 1 ? new[] { chroma, x, 0 } : hue < 2 ? new[] { x, chroma, 0 } : hue < 3 ? new[] { 0, chroma, x }
                    : hue < 4 ? new[] { 0, x, chroma } : hue < 5 ? new[] { x, 0, chroma } : new[] { chroma, 0, x };
                colors.Add(new RgbColor { Red = Byte(rgb[0] + value - chroma), Green = Byte(rgb[1] + value - chroma), Blue = Byte(rgb[2] + value - chroma) });
            }
            next = 0;
            ok = true;
        }

        public void Reset() { next = 0; }
        public IColor Next() { return next < colors.Count ? colors[next++] : null; }

        private static double Between(Random random, int low, int high) { return low + random.NextDouble() * (high - low); }
        private static int Byte(double fraction) { return (int)Math.Round(fraction * 255); }
    }
}
