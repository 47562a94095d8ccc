/*
 * Makes a JPEG thumbnail of exactly width×height pixels from an image file. In Cut mode a centred
 * part of the source with the target's aspect ratio is chosen, so the picture is cropped, not
 * stretched. In any other mode the whole source is drawn into the target, so its proportions can
 * change.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ObvaVik.Common
{
    /// <summary>
    /// 图片处理
    /// </summary>
    public class ImageHelper
    {
        /// <summary>
        /// 生成缩略图，存为JPEG
        /// </summary>
        /// <param name="originalImagePath">源图路径</param>
        /// <param name="thumbnailPath">缩略图路径</param>
        /// <param name="width">缩略图宽度</param>
        /// <param name="height">缩略图高度</param>
        /// <param name="mode">Cut：从源图中间裁下width:height比例的部分，缩放为width×height</param>
        public static void MakeThumbnail(string originalImagePath, string thumbnailPath, int width, int height, string mode)
        {
            using (Image originalImage = Image.FromFile(originalImagePath))
            {
                int x = 0;
                int y = 0;
                int ow = originalImage.Width;
                int oh = originalImage.Height;

                if (mode == "Cut")
                {
                    // A wider source is trimmed left and right. For example, 1000×500 cut to
                    // 200×200 has a ratio of 2 against 1, so ow becomes 500*200/200 = 500 and x =
                    // (1000-500)/2 = 250, which keeps the middle square.
                    if ((double)ow / oh > (double)width / height)
                    {
                        x = (ow - oh * width / height) / 2;
                        ow = oh * width / height;
                    }
                    else
                    {
                        // A taller source is trimmed top and bottom instead. For example, 400×800
                        // cut to 200×100 gives oh = 400*100/200 = 200 and y = (800-200)/2 = 300.
                        y = (oh - ow * height / width) / 2;
                        oh = ow * height / width;
                    }
                }

                using (Bitmap bitmap = new Bitmap(width, height))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(originalImage, new Rectangle(0, 0, width, height), new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);
                    bitmap.Save(thumbnailPath, ImageFormat.Jpeg);
                }
            }
        }
    }
}
