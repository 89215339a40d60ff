/*
 * Holds one piece of text together with the font, colour and position it should be drawn with, all
 * set at construction and changeable afterwards.
 */
using System.Drawing;

namespace solnetro.snomtastic.systray.components
{
    public class TextItem
    {
        public string Text { get; set; }
        public Font ItemFont { get; set; }
        public Color Colour { get; set; }
        public Point Location { get; set; }

        public TextItem(string text, Font font, Color colour, Point location) 
        {
            Text = text;
            ItemFont = font;
            Colour = colour;
            Location = location;
        }
    }
}
