// Stand-in for TAFactory.IconPack (an icon-extraction library that no package registry serves):
// IconHelper.ExtractAllIcons, the one member cIconExtractor calls, done over System.Drawing
// (.ico files read image by image) and shell32's ExtractIconEx (icons inside .exe/.dll files).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

namespace TAFactory.IconPack
{
    public static class IconHelper
    {
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Every icon image the file holds (each size of an .ico; the large and small icons of an executable)
        /// </summary>
        public static List<Icon> ExtractAllIcons(string fileName)
        {
            List<Icon> lstIcons = new List<Icon>();
            if (string.Equals(Path.GetExtension(fileName), ".ico", StringComparison.OrdinalIgnoreCase))
            {
                byte[] bData = File.ReadAllBytes(fileName);
                int nCount = BitConverter.ToUInt16(bData, 4);
                for (int i = 0; i < nCount; i++)
                {
                    int nWidth = bData[6 + i * 16] == 0 ? 256 : bData[6 + i * 16];
                    int nHeight = bData[7 + i * 16] == 0 ? 256 : bData[7 + i * 16];
                    lstIcons.Add(new Icon(fileName, nWidth, nHeight));
                }
                return lstIcons;
            }
            int nIcons = (int)ExtractIconEx(fileName, -1, null, null, 0);
            if (nIcons <= 0)
            {
                return lstIcons;
            }
            IntPtr[] hLarge = new IntPtr[nIcons];
            IntPtr[] hSmall = new IntPtr[nIcons];
            ExtractIconEx(fileName, 0, hLarge, hSmall, (uint)nIcons);
            foreach (IntPtr hIcon in hLarge)
            {
                AddIcon(lstIcons, hIcon);
            }
            foreach (IntPtr hIcon in hSmall)
            {
                AddIcon(lstIcons, hIcon);
            }
            return lstIcons;
        }

        private static void AddIcon(List<Icon> lstIcons, IntPtr hIcon)
        {
            if (hIcon != IntPtr.Zero)
            {
                lstIcons.Add((Icon)Icon.FromHandle(hIcon).Clone());
                DestroyIcon(hIcon);
            }
        }
    }
}
