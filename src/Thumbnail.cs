/*
 * Resizes an image file and writes the result to another file; four wrappers choose how Make
 * computes the target size and the source rectangle. Make loads the original, derives the output
 * width and height and the part of the source to copy, and draws that part onto a new bitmap with
 * high-quality interpolation. It then picks the output format from the target file's extension.
 * JPEG and PNG go through a looked-up encoder with a quality parameter, while other formats use
 * the plain Save overload.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;

namespace TaldaLor.CityInterfaceAgent
{
    public static class Thumbnail
    {
        /// <summary>
        /// 按比例裁剪指定图像
        /// </summary>
        /// <param name="originalImagePath"></param>
        /// <param name="thumbnailPath">缩略图路径</param>
        /// <param name="width">缩略图宽度</param>
        /// <param name="height">缩略图高度</param>
        public static void MakeCut(
          string originalImagePath, string thumbnailPath,
          int width, int height)
        {
            Make(originalImagePath, thumbnailPath, width, height, "Cut");
        }

        /// <summary>
        /// 按指定宽度，高度自动计算的比例压缩指定图像
        /// </summary>
        /// <param name="originalImagePath"></param>
        /// <param name="thumbnailPath">缩略图路径</param>
        /// <param name="width">缩略图宽度</param>
        public static void MakeByWidth(string originalImagePath, string thumbnailPath, int width)
        {
            Make(originalImagePath, thumbnailPath, width, 0, "W");
        }

        /// <summary>
        /// 按指定高度，宽度自动计算的比例压缩指定图像
        /// </summary>
        /// <param name="originalImagePath"></param>
        /// <param name="thumbnailPath">缩略图路径</param>
        ///<param name="height">缩略图高度</param>
        public static void MakeByHeight(string originalImagePath, string thumbnailPath, int height)
        {
            Make(originalImagePath, thumbnailPath, 0, height, "H");
        }

        /// <summary>
        /// 按指定的高度和宽度压缩指定图像，可能导致图像变形
        /// </summary>
        /// <param name="originalImagePath"></param>
        /// <param name="thumbnailPath">缩略图路径</param>
        /// <param name="width">缩略图宽度</param>
        ///<param name="height">缩略图高度</param>
        public static void MakeBySize(string originalImagePath, string thumbnailPath, int width, int height)
        {
            Make(originalImagePath, thumbnailPath, width, height, "HW");
        }

        /// <summary>
        /// 图片压缩
        /// </summary>
        /// <param name="originalImagePath">原图片</param>
        /// <param name="thumbnailPath">压缩后的路径</param>
        /// <param name="width">压缩后图片的宽度</param>
        /// <param name="height">压缩后图片的高度</param>
        /// <param name="mode">图片压缩类型</param>
        /// <param name="quality">压缩图片质量(1-100)</param>
        public static void Make(string originalImagePath, string thumbnailPath, int width, int height, string mode = "HW", long quality = 70)
        {
            // Mode strings are matched exactly. Any unrecognised mode behaves like HW and draws
            // the whole source into exactly width by height, which can distort the image.
            using (Image originalImage = Image.FromFile(originalImagePath))
            {
                // Start from the requested size; the W and H modes replace the zero dimension
                // below.
                int towidth = width;
                int toheight = height;

                int x = 0;
                int y = 0;
                int ow = originalImage.Width;
                int oh = originalImage.Height;

                switch (mode)
                {
                    case "HW":
                        break;

                    case "W":
                        // Example: an 800 by 600 source with width 200 gives a height of 600 * 200
                        // / 800 = 150; integer division drops any fraction.
                        toheight = originalImage.Height * width / originalImage.Width;
                        break;

                    case "H":
                        // Example: an 800 by 600 source with height 100 gives a width of 800 * 100
                        // / 600 = 133, truncated from 133.3.
                        towidth = originalImage.Width * height / originalImage.Height;
                        break;

                    case "Cut":
                        // Cut keeps the requested output size and crops the source to the output's
                        // aspect ratio, centred. A source wider than the target loses its sides;
                        // otherwise it loses its top and bottom.
                        if ((double)originalImage.Width / (double)originalImage.Height > (double)towidth / (double)toheight)
                        {
                            oh = originalImage.Height;
                            // Example: 800 by 600 into 200 by 200 gives a ratio of 1.33 > 1, so
                            // the source rectangle is 600 by 600, starting at x = (800 - 600) / 2
                            // = 100.
                            ow = originalImage.Height * towidth / toheight;
                            y = 0;
                            x = (originalImage.Width - ow) / 2;
                        }
                        else
                        {
                            ow = originalImage.Width;
                            // Example: 600 by 800 into 200 by 200 gives a ratio of 0.75, so the
                            // source rectangle is 600 by 600, starting at y = (800 - 600) / 2 =
                            // 100.
                            oh = originalImage.Width * height / towidth;
                            x = 0;
                            y = (originalImage.Height - oh) / 2;
                        }
                        break;

                    default:
                        break;
                }

                // The quality value is used only by the JPEG and PNG branches, which save through
                // the encoder found below.
                EncoderParameters parameters = new EncoderParameters();
                long[] values = new long[1] { quality };
                EncoderParameter encoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, values);
                parameters.Param[0] = encoderParameter;

                ImageCodecInfo ici = null;

                //新建一个图片
                using (Image bitmap = new Bitmap(towidth, toheight))
                {
                    //新建一个画板
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        //设置高质量插值法
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                        //设置高质量,低速度呈现平滑程度
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        //清空画布并以透明背景色填充
                        g.Clear(Color.Transparent);
                        //在指定位置并且按指定大小绘制原图片的指定部分
                        g.DrawImage(originalImage,
                          new Rectangle(0, 0, towidth, toheight),
                          new Rectangle(x, y, ow, oh), GraphicsUnit.Pixel);

                        // The format follows the target extension, lower-cased and without its
                        // dot, so .JPG and .jpeg both take the JPEG branch. An unknown or missing
                        // extension is written as PNG.
                        switch (Path.GetExtension(thumbnailPath).ToLower().Trim('.'))
                        {
                            case "bmp":
                                bitmap.Save(thumbnailPath, ImageFormat.Bmp);
                                break;
                            case "emf":
                                bitmap.Save(thumbnailPath, ImageFormat.Emf);
                                break;
                            case "exif":
                                bitmap.Save(thumbnailPath, ImageFormat.Exif);
                                break;
                            case "gif":
                                bitmap.Save(thumbnailPath, ImageFormat.Gif);
                                break;
                            case "ico":
                                bitmap.Save(thumbnailPath, ImageFormat.Icon);
                                break;
                            case "jpg":
                            case "jpeg":
                                // The encoder is found by its FormatDescription; when none
                                // matches, the plain JPEG save is used without the quality
                                // setting.
                                ici = ImageCodecInfo.GetImageEncoders().FirstOrDefault(i => i.FormatDescription == "JPEG");
                                if (ici != null)
                                    bitmap.Save(thumbnailPath, ici, parameters);
                                else
                                    bitmap.Save(thumbnailPath, ImageFormat.Jpeg);
                                break;
                            case "png":
                                // PNG uses the same lookup, passing the quality parameter to the
                                // PNG encoder, or falls back to the plain PNG save when none is
                                // found.
                                ici = ImageCodecInfo.GetImageEncoders().FirstOrDefault(i => i.FormatDescription == "PNG");
                                if (ici != null)
                                    bitmap.Save(thumbnailPath, ici, parameters);
                                else
                                    bitmap.Save(thumbnailPath, ImageFormat.Png);
                                break;
                            case "tif":
                            case "tiff":
                                bitmap.Save(thumbnailPath, ImageFormat.Tiff);
                                break;
                            case "wmf":
                                bitmap.Save(thumbnailPath, ImageFormat.Wmf);
                                break;
                            default:
                                bitmap.Save(thumbnailPath, ImageFormat.Png);
                                break;
                        }
                    }
                }
            }
        }
    }
}
