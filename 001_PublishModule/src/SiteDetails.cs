/*
 * Holds one site's settings as public fields whose initializers stand until BindData copies a
 * DataRow's columns over them. The row constructor only calls BindData, while the parameterless
 * constructor leaves every field at its initializer. BindData sets every scalar field but never
 * touches the four industry dictionaries, which start empty on each new instance.
 */
namespace Publish.Module
{
    public class SiteDetails
    {
        public int ID = 0;

        

        public string SiteName = "";




        public string HomePage = "";
        public string Alex = "";
        public short Status = 0;
        
        /// <summary>
        /// ResultType is the only scalar field initialized to a non-zero value (1), and that value
        /// lasts only on objects built without a row, because BindData overwrites it.
        /// </summary>
        public short ResultType = 1;
        public short RegType = 0;
        public int Edition = 0;
        public short Grade = 0;
        public short RegActive = 0;
        public int IssueRegID = 0;
        public int IssueLoginID = 0;
        public int IssueProfileID = 0;
        public int IssueInfoID = 0;
        public short SysVerify = 0;
        public short NeedIndustry = 0;
        /// <summary>
        /// 周末不发布
        /// </summary>
        public short ForbidWeekend = 0;
        /// <summary>
        /// 百度权重
        /// </summary>
        public int BaiduWeight = 0;
        public int TotalSend = 0;
        public int DayNum = 0;


        public string Description = "";
        public short IsMe = 0;
        public short Stop = 0;

        public string BakUrl="";
        public short Standard = 0;

        public string RegUrl = "";
        public string SendUrl = "";
        public string UnionKey = "";
        public short IssueMode = 0;

        public int PostLoginID = 0;
        public int PostInfoID = 0;
        public int PostProfileID = 0;

        public int PostRegID = 0;
        
        public short Test = 0;
        public short MemberPic = 0;

        public int PostInfoID2 = 0;

        public int ServiceRegID = 0;
        public short ServiceTest = 0;
        public short IsManual = 0;
        public string RegDesc = "";
        public short ServiceType = 0;

        public int MaxNum = 0;



        /// <summary>
        /// Each instance creates its own empty dictionaries, and BindData never clears them, so
        /// calling BindData again on the same instance keeps any entries already added.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, Publish.Module.SiteIndustry> IndustrtyDict = new System.Collections.Generic.Dictionary<int, Publish.Module.SiteIndustry>();
        public System.Collections.Generic.Dictionary<int, Publish.Module.IndustryItem> MyFirstIndustry = new System.Collections.Generic.Dictionary<int, Publish.Module.IndustryItem>();
        public System.Collections.Generic.Dictionary<int, Publish.Module.UnionIndustry> UnionCompanyIndustryDict = new System.Collections.Generic.Dictionary<int, Publish.Module.UnionIndustry>();
        public System.Collections.Generic.Dictionary<int, Publish.Module.UnionIndustry> UnionBuySellIndustryDict = new System.Collections.Generic.Dictionary<int, Publish.Module.UnionIndustry>();


        /// <summary>
        /// Leaves every field at its initializer value, for example an empty SiteName and a
        /// ResultType of 1.
        /// </summary>
        public SiteDetails() { }
        public SiteDetails(System.Data.DataRow dr)
        {
            BindData(dr);
        }
        /// <summary>
        /// Numeric columns are unboxed with a direct cast, so a short field needs an Int16 column
        /// and an int field needs an Int32 column, or InvalidCastException is thrown; a DBNull
        /// value throws the same way. String columns go through ToString, so a DBNull becomes an
        /// empty string. A missing column name throws ArgumentException. Assignments run top to
        /// bottom, so an exception leaves earlier fields updated and later ones at their previous
        /// values.
        /// </summary>
        public void BindData(System.Data.DataRow dr)
        {
            this.ID = (int)dr["ID"];

            this.SiteName = dr["SiteName"].ToString();
            this.HomePage = dr["HomePage"].ToString();
            this.BakUrl = dr["BakUrl"].ToString();
            this.Alex = dr["Alex"].ToString();
            this.Status = (short)dr["Status"];
            this.ResultType = (short)dr["ResultType"];
            this.RegType = (short)dr["RegType"];
            this.Edition = (int)dr["Edition"];
            this.RegActive = (short)dr["RegActive"];
            this.IssueRegID = (int)dr["IssueRegID"];
            this.IssueLoginID = (int)dr["IssueLoginID"];
            this.IssueProfileID = (int)dr["IssueProfileID"];
            this.IssueInfoID = (int)dr["IssueInfoID"];
            this.SysVerify = (short)dr["SysVerify"];
            this.NeedIndustry = (short)dr["NeedIndustry"];
            this.ForbidWeekend = (short)dr["ForbidWeekend"];
            this.BaiduWeight = (int)dr["BaiduWeight"];
            this.TotalSend = (int)dr["TotalSend"];
            this.DayNum = (int)dr["DayNum"];
            this.Grade = (short)dr["Grade"];

            this.Description = dr["Description"].ToString();
            this.IsMe = (short)dr["IsMe"];
            this.Stop = (short)dr["Stop"];
            this.Standard = (short)dr["Standard"];
            this.RegUrl = dr["RegUrl"].ToString();
            this.SendUrl = dr["SendUrl"].ToString();
            this.UnionKey = dr["UnionKey"].ToString();
            this.IssueMode = (short)dr["IssueMode"];

            this.PostLoginID = (int)dr["PostLoginID"];
            this.PostInfoID = (int)dr["PostInfoID"];
            this.PostProfileID = (int)dr["PostProfileID"];
            this.PostRegID = (int)dr["PostRegID"];

            this.Test = (short)dr["Test"];
            this.MemberPic = (short)dr["MemberPic"];

            this.PostInfoID2 = (int)dr["PostInfoID2"];
            this.ServiceRegID = (int)dr["ServiceRegID"];
            this.ServiceTest = (short)dr["ServiceTest"];

            this.IsManual = (short)dr["IsManual"];
            this.RegDesc = dr["RegDesc"].ToString();
            this.ServiceType = (short)dr["ServiceType"];

            // MaxNum is the last value read from the row, and nothing here fills the industry
            // dictionaries from it.
            this.MaxNum = (int)dr["MaxNum"];




        }
    }
}
