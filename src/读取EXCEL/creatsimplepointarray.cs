/*
 * Builds KML text by joining fixed tag fragments with caller-supplied strings. It covers ground
 * overlays, point and line placemarks, icon and line styles, and head and end strings for whole
 * documents. Each builder appends its arguments as given between constant fragments and returns
 * the string, keeping no state between calls. The two array-style builders pair a normal Style and
 * a highlight Style with a StyleMap that refers to them by suffixed ids, so a placemark can point
 * at the map's id. A caller writes a head string, then styles and placemarks, then the matching
 * end string.
 */
using System.Linq;
using System.Text;

namespace 读取EXCEL
{
/// <summary>
/// The fragments are public members, so callers can also splice them in directly; the methods only
/// read these constants and fields and never change them.
/// </summary>
class creatsimplepointarray
    {

    /// <summary>
    /// Overlay fragments are emitted in the order name, href, north, south, east, west. Each
    /// constant closes the previous element and opens the next, so they form well-formed XML only
    /// in this sequence, as creatimageoverlay uses them.
    /// </summary>
    public const string kmlimageaddpicturename = "<GroundOverlay><name>";
    public const string kmlimageaddhref = "</name><Icon><href>";
       /// <summary>
       /// Also fixes the icon's viewBoundScale at 0.75 for every overlay.
       /// </summary>
       public const string kmlnorth = "</href><viewBoundScale>0.75</viewBoundScale></Icon><LatLonBox><north>";
     public const string kmlsouth = "</north><south>";
      public const string kmleast = "</south><east>";
      public const string kmlwest = "</east><west>";
    public const string kmlimageoverlayend="</west></LatLonBox></GroundOverlay>";
        
    /// <summary>
    /// Complete head for a line document: the XML declaration, the kml root with namespaces, an
    /// open Document and a yellow pushpin style pair under StyleMap m_ylw-pushpin. kmllineend
    /// closes the Document and the root.
    /// </summary>
    public const string kmlyellowlinestylehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
    "<kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\">" +
    "<Document><name>KmlFile</name>" +
    "<Style id=\"s_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href>" +
    "</Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle>" +
    "<LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style>" +
    "<StyleMap id=\"m_ylw-pushpin\"><Pair><key>normal</key><styleUrl>#s_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#s_ylw-pushpin_hl</styleUrl></Pair></StyleMap>" +
    "<Style id=\"s_ylw-pushpin_hl\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>3</width></LineStyle></Style>";
    public const string kmllineend = "</Document></kml>";
   /// <summary>
   /// StyleMap fragments used by creatzdyiconfrom: the id goes between iconhead and iconnormalhead,
   /// and the suffixed style ids follow the two # markers.
   /// </summary>
   public const string iconhead = "<StyleMap id=\"";
   public const string iconnormalhead = "\"><Pair><key>normal</key><styleUrl>#";
   public const string iconunnormalhead = "</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#";
   public const string iconend = "</styleUrl></Pair></StyleMap>";
    /// <summary>
    /// Placemark style fragments for creatzdyplacemarkstyle, in the order id, icon color, icon
    /// scale, icon href, label color, label scale. conplacenamescale has the same text as conscale
    /// but closes the label color instead of the icon color.
    /// </summary>
    public const string conid="<Style id=\"";
    public const string concolor="\"><IconStyle><color>";
    public const string conscale="</color><scale>";
    public const string coniconhref="</scale><Icon><href>";
    public const string connamecolor="</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LabelStyle><color>";
    public const string conplacenamescale="</color><scale>";
    public const string conplacemarkend="</scale></LabelStyle></Style>";
    //图标
    public const string yst="<Style id=\"";
    public const string yszj="\"><IconStyle><scale>1.1</scale><Icon><href>";
    public const string ysw="</href></Icon></IconStyle></Style>";
    
/// <summary>
/// Returns one GroundOverlay element. The four bounds are placed as given, so they must already be
/// formatted as decimal degrees, e.g. north "40.1", south "39.9". A null argument leaves its
/// element empty, since StringBuilder.Append ignores null strings.
/// </summary>
public string creatimageoverlay(string name ,string href, string north, string south, string east, string west)
        {
            System.Text.StringBuilder sbkmladdimage = new System.Text.StringBuilder();
            sbkmladdimage.Append(creatsimplepointarray.kmlimageaddpicturename);
            sbkmladdimage.Append(name);
            sbkmladdimage.Append(creatsimplepointarray.kmlimageaddhref);
            sbkmladdimage.Append(href);
            sbkmladdimage.Append(creatsimplepointarray.kmlnorth);
            sbkmladdimage.Append(north);
            sbkmladdimage.Append(creatsimplepointarray.kmlsouth);
            sbkmladdimage.Append(south);
            sbkmladdimage.Append(creatsimplepointarray.kmleast);
            sbkmladdimage.Append(east);
            sbkmladdimage.Append(creatsimplepointarray.kmlwest);
            sbkmladdimage.Append(west);

            sbkmladdimage.Append(creatsimplepointarray.kmlimageoverlayend);
            return sbkmladdimage.ToString();
        }

/// <summary>
/// Returns a Placemark holding a Point. coordinates uses KML's lon,lat[,alt] order, e.g.
/// "116.39,39.91,0". styleUrl is written verbatim, so a reference to a style in the same document
/// needs the leading #, such as "#a" for the StyleMap from creatpointarraystyle("a", ...).
/// </summary>
public string creatpointplacemark(string name,string description,string styleUrl ,string coordinates)
{
    System.Text.StringBuilder sbadd = new System.Text.StringBuilder();
    sbadd.Append("<Placemark><name>");
    sbadd.Append(name);
    sbadd.Append("</name><description>");
    sbadd.Append(description);
    sbadd.Append("</description><styleUrl>");
    sbadd.Append(styleUrl);
    sbadd.Append("</styleUrl><Point><coordinates>");
    sbadd.Append(coordinates);
    sbadd.Append("</coordinates></Point></Placemark>");

    return sbadd.ToString();

}
/// <summary>
/// Same shape as creatpointplacemark, but wraps the coordinates in a LineString with tessellate 1.
/// coordinates should therefore be several whitespace-separated lon,lat tuples.
/// </summary>
public string creatsimpleline(string name,string description,string styleurl, string coordinates)
{
    System.Text.StringBuilder sbadd = new System.Text.StringBuilder();
    sbadd.Append("<Placemark><name>");
    sbadd.Append(name);
    sbadd.Append("</name><description>");
    sbadd.Append(description);
    sbadd.Append("</description><styleUrl>");
    sbadd.Append(styleurl);
    sbadd.Append("</styleUrl><LineString><tessellate>1</tessellate><coordinates>");
    sbadd.Append(coordinates);
    sbadd.Append("</coordinates></LineString></Placemark>");
    return sbadd.ToString();
                
}
/// <summary>
/// Builds one Style holding an IconStyle and a LabelStyle. Colors are KML aabbggrr hex strings and
/// sizes are scale factors, all passed as text.
/// </summary>
public string creatzdyplacemarkstyle(string id, string iconcolor
    , string iconsize, string iconsrc, string icontxtcolor,string iconnamesize)
{
    System.Text.StringBuilder sbplacemarkstyle = new System.Text.StringBuilder();

    sbplacemarkstyle.Append(conid);
    sbplacemarkstyle.Append(id);
    sbplacemarkstyle.Append(concolor);
    sbplacemarkstyle.Append(iconcolor);

    sbplacemarkstyle.Append(conscale);
    sbplacemarkstyle.Append(iconsize);
    sbplacemarkstyle.Append(coniconhref);
    sbplacemarkstyle.Append(iconsrc);
    sbplacemarkstyle.Append(connamecolor);
    sbplacemarkstyle.Append(icontxtcolor);
    sbplacemarkstyle.Append(conplacenamescale);
    sbplacemarkstyle.Append(iconnamesize);
    sbplacemarkstyle.Append(conplacemarkend);
    return sbplacemarkstyle.ToString();
            
}
/// <summary>
/// The first six value arguments style the normal state; those ending in 1 style the highlight
/// state. For id "a" it returns Style "a正常", Style "a高亮" and StyleMap "a" pointing at both, so
/// placemarks use styleUrl "#a". The suffixes here must stay identical to those in
/// creatzdyiconfrom, or the map's references will not resolve.
/// </summary>
public string creatpointarraystyle(string id,string iconcolor,string iconsize,string iconsrc
    ,string icontxtcolor,string iconnamesize,
    string iconcolor1, string iconsize1, string iconsrc1, string icontxtcolor1, string iconnamesize1)
{
    string s1 = creatzdyplacemarkstyle(id + "正常", iconcolor, iconsize, iconsrc, icontxtcolor, iconnamesize);
    string s2 = creatzdyplacemarkstyle(id + "高亮", iconcolor1, iconsize1, iconsrc1, icontxtcolor1, iconnamesize1);
    string s3 = creatzdyiconfrom(id);
    System.Text.StringBuilder sbstyle = new System.Text.StringBuilder();
    sbstyle.Append(s1);
    sbstyle.Append(s2);
    sbstyle.Append(s3);
    return sbstyle.ToString();
}

/// <summary>
/// Returns a Style whose only content is an icon href at scale 1.1, with no color, label or
/// hotSpot.
/// </summary>
public string creaticonstyle(string id ,string url)
{
    System.Text.StringBuilder sbicon = new System.Text.StringBuilder();
    sbicon.Append(yst);
    sbicon.Append(id);
    sbicon.Append(yszj);
    sbicon.Append(url);
    sbicon.Append(ysw);
    return sbicon.ToString();
}
/// <summary>
/// Builds only the StyleMap: id "a" gives normal → #a正常 and highlight → #a高亮. It does not create
/// those Styles, so it must go out together with creatzdyplacemarkstyle or creatzdylinestyle output
/// that uses the same suffixed ids.
/// </summary>
public string creatzdyiconfrom(string id)
{
    System.Text.StringBuilder sbstylemap = new System.Text.StringBuilder();
    sbstylemap.Append(creatsimplepointarray.iconhead);
    sbstylemap.Append(id);
    sbstylemap.Append(creatsimplepointarray.iconnormalhead);
    sbstylemap.Append(id);
    sbstylemap.Append("正常");
    sbstylemap.Append(creatsimplepointarray.iconunnormalhead);
    sbstylemap.Append(id);
    sbstylemap.Append("高亮");
    sbstylemap.Append(creatsimplepointarray.iconend);
    return sbstylemap.ToString();
}
/// <summary>
/// Line style fragments for creatzdylinestyle; conlineid has the same text as conid.
/// </summary>
public const string lineconcolor= "\"><LineStyle><color>";
public const string lineconwidth = "</color><width>";
public const string linestyleend = "</width></LineStyle></Style>";
public const string conlineid = "<Style id=\"";

/// <summary>
/// Returns a Style holding only a LineStyle. linecolor is KML aabbggrr hex, e.g. "ff0000ff" for
/// opaque red, and linewidth is a pixel width passed as text.
/// </summary>
public string creatzdylinestyle(string id,string linecolor,string linewidth)
{
    System.Text.StringBuilder sblinestyle = new System.Text.StringBuilder();
    sblinestyle.Append(conlineid);
    sblinestyle.Append(id);
    sblinestyle.Append(lineconcolor);
    sblinestyle.Append(linecolor );
    sblinestyle.Append(lineconwidth);
    sblinestyle.Append(linewidth);
    sblinestyle.Append(linestyleend);
    return sblinestyle.ToString();
                    
}

/// <summary>
/// An instance field, not a const, that opens kml, Document and a Folder. pointandlineend closes
/// all three in reverse order, so placemarks go between the two.
/// </summary>
public string pointandlinehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
  "<kml xmlns=\"http://www.opengis.net/kml/2.2\" xmlns:gx=\"http://www.google.com/kml/ext/2.2\" xmlns:kml=\"http://www.opengis.net/kml/2.2\" xmlns:atom=\"http://www.w3.org/2005/Atom\">" +
  "<Document><name>测试点线面.kml</name>" +
  "<Folder><name>暫存位置</name><open>1</open>";
public string pointandlineend = "</Folder></Document></kml>";
                
               /// <summary>
               /// Ready-made StyleMap "yellow4" with yellow, width-4 normal and highlight styles,
               /// for use as styleUrl "#yellow4".
               /// </summary>
               public  string yellow4linestyle = "<Style id=\"sh_ylw-pushpin\"><IconStyle><scale>1.3</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>4</width></LineStyle></Style>" +
               "<Style id=\"sn_ylw-pushpin\"><IconStyle><scale>1.1</scale><Icon><href>http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png</href></Icon><hotSpot x=\"20\" y=\"2\" xunits=\"pixels\" yunits=\"pixels\"/></IconStyle><LineStyle><color>ff00ffff</color><width>4</width></LineStyle></Style>" +
                "<StyleMap id=\"yellow4\"><Pair><key>normal</key><styleUrl>#sn_ylw-pushpin</styleUrl></Pair><Pair><key>highlight</key><styleUrl>#sh_ylw-pushpin</styleUrl></Pair></StyleMap>";
    /// <summary>
    /// Head that opens a kml root and a Folder, with a check-box list style whose item icons are
    /// absolute local file paths.
    /// </summary>
    public string kmlimagehead = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://earth.google.com/kml/2.2\"><Folder><name>我的位置</name><open>1</open><Style><ListStyle><listItemType>check</listItemType><ItemIcon><state>open</state><href>C:/Program Files/Google/Google Earth/res/mysavedplaces_open.png</href></ItemIcon><ItemIcon><state>closed</state><href>C:/Program Files/Google/Google Earth/res/mysavedplaces_closed.png</href></ItemIcon><bgColor>00ffffff</bgColor><maxSnippetLines>2</maxSnippetLines></ListStyle></Style>";
   /// <summary>
   /// Line counterpart of creatpointarraystyle: for id "r" it returns Styles "r正常" and "r高亮" from
   /// the two color and width pairs, plus StyleMap "r", so a line placemark uses styleUrl "#r".
   /// </summary>
   public string creatlinearraystyle(string id,string linecolor,string linewidth,string linecolor1 ,string linewidth1)
   {
       string s1 = creatzdylinestyle(id+"正常",linecolor ,linewidth);
       string s2 = creatzdylinestyle(id + "高亮", linecolor1, linewidth1);
       string s3 = creatzdyiconfrom(id);
       System.Text.StringBuilder sblinearraystyle = new System.Text.StringBuilder();
       sblinearraystyle.Append(s1);
       sblinearraystyle.Append(s2);
       sblinearraystyle.Append(s3);
       return sblinearraystyle.ToString();
   }
}
}
