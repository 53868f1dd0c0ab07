using TALREVIK.Properties;
using BelbeRio.Base;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Diagnostics;

/// <summary>
/// Owner-drawn menu item in a fixed dark palette. An icon-font glyph from sFontSting is drawn in a
/// left column and the text beside it.
/// </summary>
public class cToolStripMenuItem : ToolStripMenuItem
{
    /// <summary>
    /// Returns a new Font on every call, which the caller must dispose. The icon font file is
    /// loaded once into a static collection shared by all items. If loading fails, the fallback
    /// font at size 12 is returned.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public Font GetFontFamiliy()
    {
        Font font = new Font("unreadable-534", 12);
        try
        {
            PrivateFontCollection privateFontCollection = oIconFontCollection;
            if (privateFontCollection == null)
            {
                privateFontCollection = new PrivateFontCollection();
                privateFontCollection.AddFontFile(BelbeRio.Base.GlobalObjects.GetFontFilePath());
                oIconFontCollection = privateFontCollection;
            }
            Font oDefaultFont = font;
            if (isLargeIcon)
            {
                font = new Font(privateFontCollection.Families[0], 13.5f);
            }
            else
            {
                font = new Font(privateFontCollection.Families[0], 12f);
            }
            // The fallback is disposed only after the icon font was created; on an exception it is
            // the font returned.
            oDefaultFont.Dispose();
        }
        catch (Exception thr)
        {
            System.Diagnostics.Trace.WriteLine(thr);
        }
        return font;
    }
    private static PrivateFontCollection oIconFontCollection;
    public string sFontSting;
    [MethodImpl(MethodImplOptions.NoInlining)]
    public cToolStripMenuItem(string sString, Image oImage)
        : base(sString, oImage)
    {
        sFontSting = string.Empty;
        bIsDrawLine = true;
        oColorApp = Color.FromArgb(45, 29, 46);
        oLineColor = Color.FromArgb(100, 88, 103);
        oColorNormal = Color.FromArgb(60, 44, 61);
        oColorHover = Color.FromArgb(78, 62, 79);
    }

    /// <summary>
    /// The header variant returns before the hover handlers are attached, so it keeps oColorApp and
    /// never shows hover colours. A separator is 1 pixel high.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public cToolStripMenuItem(bool bIsAppName = false, bool isHorizontal = false, bool bIsSeperator = false, bool bIsBoldRequired = false)
    {
        sFontSting = string.Empty;
        bIsDrawLine = true;
        oColorApp = Color.FromArgb(45, 29, 46);
        oLineColor = Color.FromArgb(100, 88, 103);
        oColorNormal = Color.FromArgb(60, 44, 61);
        oColorHover = Color.FromArgb(78, 62, 79);
        this.bIsAppName = bIsAppName;
        this.isHorizontal = isHorizontal;
        this.AutoSize = false;
        this.ForeColor = Color.White;
        // Text is painted manually in OnPaint, so the base class is limited to the image.
        this.DisplayStyle = ToolStripItemDisplayStyle.Image;
        base.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);

        if (bIsAppName)
        {
            base.Size = new System.Drawing.Size(240, 60);
            this.BackColor = oColorApp;
            this.Font = new Font("unreadable-548", 11f, FontStyle.Bold);
            return;
        }
        else
        {
            if (bIsSeperator)
            {
                base.Size = new System.Drawing.Size(240, 1);
            }
            else
            {
                base.Size = new System.Drawing.Size(240, 40);
            }
            this.BackColor = oColorNormal;
            this.Font = new Font("unreadable-548", 10f);
            // bIsBoldRequired selects the larger icon-font size (13.5 instead of 12), not bold
            // text.
            isLargeIcon = bIsBoldRequired;
        }
        this.MouseEnter += new EventHandler(cToolStripMenuItem_MouseEnter);
        this.MouseLeave += new EventHandler(cToolStripMenuItem_MouseLeave);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void cToolStripMenuItem_MouseLeave(object sender, EventArgs e)
    {
        // OnPaint reads bMousehover to choose between the hover and normal fill.
        this.bMousehover = false;
        this.ForeColor = Color.White;
        this.BackColor = oColorNormal;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void cToolStripMenuItem_MouseEnter(object sender, EventArgs e)
    {
        this.bMousehover = true;
        this.ForeColor = Color.White;
        this.BackColor = oColorHover;
    }

    private bool bMousehover;
    public bool bIsDrawLine;
    public bool bIsAppName;
    public bool isHorizontal;
    public bool isLargeIcon;
    private Color oColorApp;
    private Color oLineColor;
    private Color oColorNormal;
    private Color oColorHover;

    /// <summary>
    /// In both branches base.OnPaint runs first and the background is then filled over it, so only
    /// the glyph, icon and text drawn afterwards remain visible. Reordering would let the base
    /// rendering show through.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnPaint(PaintEventArgs e)
    {
        try
        {
            if (bIsAppName)
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.SystemDefault;
                if (this.Image != null)
                {
                    e.Graphics.FillRectangle(new SolidBrush(oColorApp), new Rectangle(this.ContentRectangle.Left, this.ContentRectangle.Top, this.ContentRectangle.Width, this.ContentRectangle.Height));
                }
                base.OnPaint(e);
                Graphics graphics = e.Graphics;
                e.Graphics.FillRectangle(new SolidBrush(oColorApp), new Rectangle(this.ContentRectangle.Left, this.ContentRectangle.Top, this.ContentRectangle.Width, this.ContentRectangle.Height));
                // The 32×32 icon sits 5 pixels in, and the text starts at +40 to clear it.
                graphics.DrawIcon(Resources.application, new Rectangle(this.ContentRectangle.Left + 5, this.ContentRectangle.Top + 10, 32, 32));
                graphics.DrawString(this.Text, this.Font, System.Drawing.Brushes.White, new Point(this.ContentRectangle.Left + 40, this.ContentRectangle.Top + 15));
            }
            else
            {
                e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                if (this.Image != null)
                {
                    e.Graphics.FillRectangle(new SolidBrush(oColorNormal), new Rectangle(this.ContentRectangle.Left, this.ContentRectangle.Top, this.ContentRectangle.Width, this.ContentRectangle.Height));
                }
                base.OnPaint(e);
                Graphics graphics = e.Graphics;
                if (this.Image == null)
                {
                    if (bIsDrawLine)
                    {
                        graphics.DrawLine(new System.Drawing.Pen(oLineColor), new Point(this.ContentRectangle.Left, this.ContentRectangle.Bottom - 1), new Point(this.ContentRectangle.Left, this.ContentRectangle.Bottom - 1));
                    }
                }
                if (this.bMousehover)
                {
                    e.Graphics.FillRectangle(new SolidBrush(oColorHover), new Rectangle(this.ContentRectangle.Left, this.ContentRectangle.Top, this.ContentRectangle.Width, this.ContentRectangle.Height));
                    // The font is disposed after each paint; the shared font collection stays
                    // cached.
                    using (Font oIconFont = GetFontFamiliy())
                        graphics.DrawString(sFontSting, oIconFont, System.Drawing.Brushes.White, new Point(this.ContentRectangle.Left + 3, this.ContentRectangle.Top + 10));
                    // The glyph column starts at +3 and the text at +35, leaving room for the
                    // divider at x = 30.
                    graphics.DrawString(this.Text, this.Font, System.Drawing.Brushes.White, new Point(this.ContentRectangle.Left + 35, this.ContentRectangle.Top + 8));
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(oColorNormal), new Rectangle(this.ContentRectangle.Left, this.ContentRectangle.Top, this.ContentRectangle.Width, this.ContentRectangle.Height));
                    using (Font oIconFont = GetFontFamiliy())
                        graphics.DrawString(sFontSting, oIconFont, System.Drawing.Brushes.White, new Point(this.ContentRectangle.Left + 3, this.ContentRectangle.Top + 10));
                    graphics.DrawString(this.Text, this.Font, System.Drawing.Brushes.White, new Point(this.ContentRectangle.Left + 35, this.ContentRectangle.Top + 8));
                    if (bIsDrawLine)
                    {
                        Pen pen = new Pen(new SolidBrush(oLineColor));
                        // These are absolute coordinates, not relative to ContentRectangle. The
                        // line spans the 240-pixel item width used as height here.
                        e.Graphics.DrawLine(pen, new Point(30, 0), new Point(30, 240));
                        if (isHorizontal)
                        {
                            Pen pen1 = new Pen(new SolidBrush(oLineColor));
                            // Starting at Left + 29 makes this line meet the vertical divider at x
                            // = 30.
                            e.Graphics.DrawLine(pen1, new Point(this.ContentRectangle.Left + 29, this.ContentRectangle.Bottom - 1), new Point(this.ContentRectangle.Right, this.ContentRectangle.Bottom - 1));
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Paint errors are logged and swallowed so one failed draw does not propagate out of
            // the paint handler.
            BelbeRio.Base.GlobalObjects.AppLogger.LogException("unreadable-568", ex);
        }
    }
}
