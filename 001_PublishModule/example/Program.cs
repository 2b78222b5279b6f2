using System;
using System.Data;
using Publish.Module;

namespace Example
{
    public class Program
    {
        public static void Main(string[] args)
        {
            DataTable table = new DataTable("Site");
            foreach (string name in "SiteName HomePage BakUrl Alex Description RegUrl SendUrl UnionKey RegDesc".Split(' '))
                table.Columns.Add(name, typeof(string));
            foreach (string name in "ID Edition IssueRegID IssueLoginID IssueProfileID IssueInfoID BaiduWeight TotalSend DayNum PostLoginID PostInfoID PostProfileID PostRegID PostInfoID2 ServiceRegID MaxNum".Split(' '))
                table.Columns.Add(name, typeof(int)).DefaultValue = 0;
            foreach (string name in "Status ResultType RegType RegActive SysVerify NeedIndustry ForbidWeekend Grade IsMe Stop Standard IssueMode Test MemberPic ServiceTest IsManual ServiceType".Split(' '))
                table.Columns.Add(name, typeof(short)).DefaultValue = (short)0;

            DataRow row = table.NewRow();
            row["ID"] = 7;
            row["SiteName"] = "Example site";
            row["HomePage"] = "http://www.example.com";
            row["ResultType"] = (short)2;
            row["MaxNum"] = 50;
            table.Rows.Add(row);

            SiteDetails site = new SiteDetails(row);
            Console.WriteLine("ID: " + site.ID);
            Console.WriteLine("SiteName: " + site.SiteName);
            Console.WriteLine("HomePage: " + site.HomePage);
            Console.WriteLine("ResultType: " + site.ResultType);
            Console.WriteLine("MaxNum: " + site.MaxNum);

            PostSpecAttr spec = new PostSpecAttr();
            PostSpecAttrItem color = new PostSpecAttrItem();
            color.SiteID = site.ID; color.Title = "Color"; color.EleType1 = 1; color.AttrItem1 = "red|blue";
            spec.List.Add(color);
            PostSpecAttrItem size = new PostSpecAttrItem();
            size.SiteID = site.ID; size.Title = "Size"; size.EleType1 = 2; size.AttrItem1 = "S|M|L"; size.EleType2 = 1; size.AttrItem2 = "cm";
            spec.List.Add(size);
            foreach (PostSpecAttrItem item in spec.List)
                Console.WriteLine("Spec: " + item.SiteID + " " + item.Title + " " + item.EleType1 + ":" + item.AttrItem1 + " " + item.EleType2 + ":" + item.AttrItem2);
        }
    }
}
