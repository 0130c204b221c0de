using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml;

namespace C1.Win.Util
{
    internal static class BinarySerializer
    {
        public static string ImageToBase64String(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static Image ImageFromBase64String(string data)
        {
            var stream = new MemoryStream(Convert.FromBase64String(data));
            return Image.FromStream(stream);
        }

        public static void SaveImage(XmlWriter writer, Image image)
        {
            writer.WriteString(ImageToBase64String(image));
        }

        public static Image LoadImage(XmlNode node)
        {
            return ImageFromBase64String(node.InnerText.Trim());
        }
    }
}
