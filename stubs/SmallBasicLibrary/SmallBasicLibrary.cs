// Stand-in for Microsoft Small Basic's library (Microsoft.SmallBasic.Library), which no package registry serves:
// only what EnduroClone.cs calls, drawing with Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

#pragma warning disable 660, 661 // == and != give a Small Basic "True" or "False"; Equals is not called

namespace Microsoft.SmallBasic.Library
{
    /// <summary>A Small Basic value: text, where a number is text that reads as a number.</summary>
    public struct Primitive
    {
        private readonly string text;

        private Primitive(string text) { this.text = text; }

        internal double Number => TryNumber(out var number) ? number : 0;

        public static implicit operator Primitive(double number) => new Primitive(number.ToString(CultureInfo.InvariantCulture));
        public static implicit operator Primitive(string text) => new Primitive(text);

        /// <summary>
        /// Text that is not a number adds as 0 in this stub, while Small Basic joins two such
        /// texts.
        /// </summary>
        public static Primitive operator +(Primitive a, Primitive b) => a.Number + b.Number;
        public static Primitive operator -(Primitive a, Primitive b) => a.Number - b.Number;
        public static Primitive operator *(Primitive a, Primitive b) => a.Number * b.Number;
        public static Primitive operator /(Primitive a, Primitive b) => a.Number / b.Number;
        public static Primitive operator >(Primitive a, Primitive b) => Truth(a.Number > b.Number);
        public static Primitive operator <(Primitive a, Primitive b) => Truth(a.Number < b.Number);
        public static Primitive operator ==(Primitive a, Primitive b) => Truth(a.Same(b));
        public static Primitive operator !=(Primitive a, Primitive b) => Truth(!a.Same(b));

        public static Primitive op_And(Primitive a, Primitive b) => Truth(ConvertToBoolean(a) && ConvertToBoolean(b));
        public static Primitive op_Or(Primitive a, Primitive b) => Truth(ConvertToBoolean(a) || ConvertToBoolean(b));
        public static bool ConvertToBoolean(Primitive value) => string.Equals(value.text, "True", StringComparison.OrdinalIgnoreCase);

        public override string ToString() => text ?? "";

        private static Primitive Truth(bool value) => value ? "True" : "False";

        private bool TryNumber(out double number) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

        private bool Same(Primitive other) => TryNumber(out var x) && other.TryNumber(out var y)
            ? x == y : string.Equals(ToString(), other.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>The window: its shapes live on the thread of its message loop, and other threads reach them through Invoke.</summary>
    public static class GraphicsWindow
    {
        internal static Canvas Window;
        private static Color brush = Color.Black;

        public static Primitive Height { set { Invoke(window => window.ClientSize = new Size(window.ClientSize.Width, (int)value.Number)); } }

        public static Primitive Width { set { Invoke(window => window.ClientSize = new Size((int)value.Number, window.ClientSize.Height)); } }

        public static Primitive CanResize
        {
            set
            {
                Invoke(window =>
                {
                    window.MaximizeBox = Primitive.ConvertToBoolean(value);
                    window.FormBorderStyle = window.MaximizeBox ? FormBorderStyle.Sizable : FormBorderStyle.FixedSingle;
                });
            }
        }

        public static Primitive BrushColor { set { brush = ColorTranslator.FromHtml(value.ToString()); } }

        public static Primitive MouseX => Window.MouseX;

        public static void Show() => Invoke(window => window.Show());

        public static void Clear() => Invoke(window => window.Shapes.Clear());

        public static Primitive GetRandomColor() => "#" + Math.Random.Next(0x1000000).ToString("X6");

        internal static void Add(Shape shape)
        {
            shape.Color = brush;
            Invoke(window => window.Shapes.Add(shape));
        }

        internal static void Invoke(Action<Canvas> action) => Window.Invoke((Action)(() =>
        {
            action(Window);
            Window.Invalidate();
        }));
    }

    public static class Shapes
    {
        private static int count;

        public static Primitive AddRectangle(Primitive width, Primitive height) =>
            Add("Rectangle", outline => outline.AddRectangle(new RectangleF(0, 0, (float)width.Number, (float)height.Number)));

        public static Primitive AddEllipse(Primitive width, Primitive height) =>
            Add("Ellipse", outline => outline.AddEllipse(0, 0, (float)width.Number, (float)height.Number));

        public static Primitive AddTriangle(Primitive x1, Primitive y1, Primitive x2, Primitive y2, Primitive x3, Primitive y3) =>
            Add("Triangle", outline => outline.AddPolygon(new[] { Point(x1, y1), Point(x2, y2), Point(x3, y3) }));

        /// <summary>Puts the shape's top-left at x, y.</summary>
        public static void Move(Primitive shapeName, Primitive x, Primitive y) => GraphicsWindow.Invoke(window =>
        {
            var shape = window.Shapes.Find(each => each.Name == shapeName.ToString());
            if (shape != null)
                shape.Location = Point(x, y);
        });

        public static void Remove(Primitive shapeName) =>
            GraphicsWindow.Invoke(window => window.Shapes.RemoveAll(each => each.Name == shapeName.ToString()));

        private static Primitive Add(string kind, Action<GraphicsPath> draw)
        {
            var shape = new Shape { Name = kind + ++count };
            draw(shape.Outline);
            GraphicsWindow.Add(shape);
            return shape.Name;
        }

        private static PointF Point(Primitive x, Primitive y) => new PointF((float)x.Number, (float)y.Number);
    }

    public static class Math
    {
        internal static readonly Random Random = new Random();

        /// <summary>A random whole number from 1 to maxNumber.</summary>
        public static Primitive GetRandomNumber(Primitive maxNumber) => Random.Next(1, (int)maxNumber.Number + 1);
    }

    public static class Mouse
    {
        /// <summary>Gives the window a cursor of one transparent pixel (Mono's Cursor.Hide does nothing under X11).</summary>
        public static void HideCursor()
        {
            var file = new byte[78]; // a .cur file:
            file[2] = 2; // a cursor,
            file[4] = 1; // with one image,
            file[6] = file[7] = 1; // 1×1,
            file[14] = 56; // of 56 bytes at byte 22:
            file[18] = 22;
            file[22] = 40; // a 40-byte header,
            file[26] = file[34] = file[36] = 1; // 1 wide, one plane, one bit a pixel,
            file[30] = 2; // 2 rows: the colours' and the mask's,
            file[74] = 0xFF; // and a mask that lets all through
            GraphicsWindow.Invoke(window => window.Cursor = new Cursor(new MemoryStream(file)));
        }
    }

    public static class Program
    {
        public static void Delay(Primitive milliSeconds) => Thread.Sleep((int)milliSeconds.Number);
    }

    internal sealed class Shape
    {
        internal string Name;
        internal Color Color;
        internal readonly GraphicsPath Outline = new GraphicsPath();
        internal PointF Location;
    }

    /// <summary>The graphics window's form: draws its shapes in the order added, double-buffered.</summary>
    internal sealed class Canvas : Form
    {
        internal readonly List<Shape> Shapes = new List<Shape>();
        internal double MouseX;

        internal Canvas()
        {
            DoubleBuffered = true;
            MouseMove += (sender, e) => MouseX = e.X;
            FormClosed += (sender, e) => Environment.Exit(0); // closing the window ends the program
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            foreach (var shape in Shapes)
            {
                e.Graphics.TranslateTransform(shape.Location.X, shape.Location.Y);
                using (var fill = new SolidBrush(shape.Color))
                    e.Graphics.FillPath(fill, shape.Outline);
                e.Graphics.ResetTransform();
            }
        }
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        /// <summary>Starts the thread that runs the graphics window's message loop; the program goes on on the calling thread.</summary>
        public static void BeginProgram()
        {
            var ready = new ManualResetEvent(false);
            var loop = new Thread(() =>
            {
                GraphicsWindow.Window = new Canvas();
                var handle = GraphicsWindow.Window.Handle; // made here, so that other threads can Invoke on this one
                ready.Set();
                Application.Run();
            });
            loop.IsBackground = true;
            loop.Start();
            ready.WaitOne();
        }
    }
}
