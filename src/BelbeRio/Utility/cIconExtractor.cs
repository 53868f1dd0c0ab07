using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using BelbeRio.Base;
using System.Drawing.Imaging;
using System.Windows.Media;
namespace BelbeRio.Utility
{
    public class cIconExtractor
    {
        /// <summary>
        /// Returns null for a null name or when every attempt fails; an exception during extraction
        /// is followed by one Utils.ExtractIcon retry, and a failure in that retry is swallowed.
        /// </summary>
        public static Icon GetIconFromFile(string sFileName)
        {
            Icon oResult = null;
            try
            {
                if (sFileName != null)
                {
                    List<Icon> iconList = TAFactory.IconPack.IconHelper.ExtractAllIcons(sFileName);
                    if (iconList.Count > 0)
                    {
                        oResult = iconList.FirstOrDefault(x => x.Width == 32);
                        if (oResult == null)
                            oResult = iconList.FirstOrDefault(x => x.Width == 24);
                        if (oResult == null)
                            oResult = iconList.FirstOrDefault(x => x.Width == 16);
                    }

                    // Reached when the file has no icons or none at the three preferred widths,
                    // for example only 48 and 256 pixel entries.
                    if (oResult == null)
                        oResult = Utils.ExtractIcon(sFileName);

                    return oResult;
                }
            }
            catch (Exception )
            {
                try
                {
                   return  Utils.ExtractIcon(sFileName);
                }
                catch (Exception ){ }
            }


            return oResult;
        }

        public static string GetBase64StringforIcon(string sFileName)
        {
            string oResult = null;
            Icon cur_icn = null;
            try
            {
                if (sFileName != null)
                {
                    List<Icon> iconList = TAFactory.IconPack.IconHelper.ExtractAllIcons(sFileName);
                    if (iconList.Count > 0)
                    {
                        cur_icn = iconList.FirstOrDefault(x => x.Width == 32);
                        if (cur_icn == null)
                            cur_icn = iconList.FirstOrDefault(x => x.Width == 24);
                        if (cur_icn == null)
                            cur_icn = iconList.FirstOrDefault(x => x.Width == 16);
                    }

                    // A matched icon is written out directly; otherwise Utils.ExtractIcon supplies
                    // one, which is converted only if it is not null.
                    if (cur_icn != null)
                        oResult = IconToBase64String(cur_icn);
                    else
                        cur_icn = Utils.ExtractIcon(sFileName);

                    if (cur_icn != null)
                        oResult = IconToBase64String(cur_icn);
                }
            }
            catch (Exception e)
            {
                //try extract icon
                try
                {
                    cur_icn = Utils.ExtractIcon(sFileName);
                    if (cur_icn != null)
                        oResult = IconToBase64String(cur_icn);
                }
                catch (Exception ) { }

                // The original exception is logged even when the fallback produced a result.
                GlobalObjects.AppLogger.LogException("An exception occurred when trying to get base64 string for icon", e);
            }

            return oResult;
        }

        public static string IconToBase64String(Icon image)
        {
            string oResult = string.Empty;

            string sPath = System.IO.Path.Combine(GlobalObjects.GetIconSavePath(), System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".png");
            System.Drawing.Bitmap m_Original_Bitmap = System.Drawing.Bitmap.FromHicon(new Icon(image, new Size(32, 32)).Handle);
            m_Original_Bitmap.Save(sPath, System.Drawing.Imaging.ImageFormat.Png);
            return "file://" + sPath.Replace("\\", "/");
        }

        /// <summary>
        /// Saves the image in its own RawFormat into a memory stream and puts a fixed
        /// data:image/gif header in front of the Base64 text.
        /// </summary>
        public string ImageToBase64String(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            image.Save(ms, image.RawFormat);
            var sBase64 = Convert.ToBase64String(ms.ToArray());
            ms.Close();
            return string.Format("data:image/gif;base64, {0}", sBase64);
        }

        /// <summary>
        /// Scales the bitmap to 24x24, saves it as a PNG in the same way as IconToBase64String, and
        /// returns its file URL, or an empty string after logging any failure.
        /// </summary>
        public static string CreateIconFromImage(Bitmap oBitmap)
        {
            string sNewIcon = "";
            try
            {
                string sPath = System.IO.Path.Combine(GlobalObjects.GetIconSavePath(), System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetRandomFileName()) + ".png");
                Bitmap oNewbmp = new Bitmap(oBitmap, new Size(24, 24));
                oNewbmp.Save(sPath, System.Drawing.Imaging.ImageFormat.Png);
                sNewIcon = "file://" + sPath.Replace("\\", "/");
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("An exception occurred when trying to create icon from image", ex);
            }


            return sNewIcon;
        }

    }
}
