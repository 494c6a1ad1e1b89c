/*
 * Hands out sans-serif fonts at fixed point sizes and reads font preferences from the UI registry
 * key. GetScalableFont and GetLAPScalableFont take a size from the MenuFontSize setting and pass
 * it to GetFont, which maps each FontSize to a point size. GetBoldFont and GetFont(sz) only fix
 * the style. Each call builds a new Font.
 */
using System.Drawing;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
  public static class FontManager
  {
    public enum FontSize
    {
      Large,
      Regular,
      XSmall,
      Small,
      Tiny,
      XLarge,
      XXLarge,
      XXXLarge,
      Micro
    }

    public enum AndersFontSize
    {
      Regular, XLarge
    }

    public static AndersFontSize CurrentAndersFontSize
    {
      get
      {
        WolfRegistry r = new WolfRegistry("UI");
        // A missing value defaults to 1, so XLarge is reported unless 0 is stored, and any nonzero
        // value also counts as XLarge.
        int f = (int)r.GetRegistryItem("DXLargeFont", 1);
        if (f == 0)
          return AndersFontSize.Regular;

        return AndersFontSize.XLarge;
      }
      set
      {
        WolfRegistry r = new WolfRegistry("UI");
        int v = 0;
        if (value == AndersFontSize.XLarge)
          v = 1;
        r.WriteRegistryItem("DXLargeFont", v);
      }
    }

    public static bool IsUsingLargerFonts()
    {
      WolfRegistry r = new WolfRegistry("UI");
      // Defaults to 0 when missing; only a value above zero means larger fonts, so negative values
      // read as false.
      int f = (int)r.GetRegistryItem("bigfonts", 0);
      if (f > 0)
        return true;

      return false;
    }

    public static Font GetSpecializedFont(int size, FontStyle style)
    {
      // The size is in points, because this Font constructor uses the default unit.
      return new Font(FontFamily.GenericSansSerif, size, style);
    }

    public static Font GetLAPScalableFont()
    {
      return GetFont(GetSystemScalableFontSize());
    }

    public static Font GetScalableFont()
    {
      return GetLAPScalableFont();
    }

    public static FontSize GetSystemScalableFontSize()
    {
      WolfRegistry r = new WolfRegistry("UI");
      int f = (int)r.GetRegistryItem("MenuFontSize", 0);
      // 0, a missing value or anything other than 1 or 2 gives XLarge. For example, MenuFontSize 1
      // gives XXLarge, which GetFont turns into a 14 point font.
      FontSize sz = FontSize.XLarge;
      if (f == 1)
        sz = FontSize.XXLarge;
      if (f == 2)
        sz = FontSize.XXXLarge;
      return sz;
    }

    public static Font GetFont(FontSize sz)
    {
      return GetFont(sz, FontStyle.Regular);
    }

    public static Font GetFont(FontSize sz, FontStyle style)
    {
      string lang = com.PrineRex.Utilities.GlobalResources.Resource.GetLanguageFontName();
      bool specializedfont = lang.Length > 0;

      // Point sizes are Micro and Tiny 6, XSmall 7, Small 8, Regular 9, Large 10, XLarge 11,
      // XXLarge 14 and XXXLarge 16. A value outside the enum leaves the result null.
      Font f=null;
      if (sz == FontSize.XXXLarge)
          f = new Font(FontFamily.GenericSansSerif, 16, style);
        if (sz == FontSize.XXLarge)
          f = new Font(FontFamily.GenericSansSerif, 14, style);
        if (sz == FontSize.XLarge)
          f = new Font(FontFamily.GenericSansSerif, 11, style);
        if (sz == FontSize.Large)
          f = new Font(FontFamily.GenericSansSerif, 10, style);
        if (sz == FontSize.Small)
          f = new Font(FontFamily.GenericSansSerif, 8, style);
        if (sz == FontSize.XSmall)
          f = new Font(FontFamily.GenericSansSerif, 7, style);
        if (sz == FontSize.Tiny)
          f = new Font(FontFamily.GenericSansSerif, 6, style);
        if (sz == FontSize.Regular)
          f = new Font(FontFamily.GenericSansSerif, 9, style);
        if (sz == FontSize.Micro)
          f = new Font(FontFamily.GenericSansSerif, 6, style);
      return f;
    }

    public static Font GetBoldFont(FontSize sz)
    {
      return GetFont(sz, FontStyle.Bold);
    }
  }
}
