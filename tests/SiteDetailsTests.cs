using System;
using System.Data;
using System.Reflection;
using Publish.Module;
using Xunit;

namespace Tests
{
    public class SiteDetailsTests
    {
        // One column for each scalar field, named and typed as BindData reads it, each with its own value.
        private static DataRow FullRow()
        {
            DataTable table = new DataTable();
            foreach (FieldInfo field in typeof(SiteDetails).GetFields())
                if (field.FieldType.IsPrimitive || field.FieldType == typeof(string))
                    table.Columns.Add(field.Name, field.FieldType);
            DataRow row = table.NewRow();
            foreach (DataColumn column in table.Columns)
                row[column] = column.DataType == typeof(string) ? column.ColumnName + "!" : Convert.ChangeType(column.Ordinal + 10, column.DataType);
            table.Rows.Add(row);
            return row;
        }

        [Fact]
        public void RowConstructorCopiesEveryColumn()
        {
            DataRow row = FullRow();
            Assert.Equal(42, row.Table.Columns.Count);
            row["Alex"] = DBNull.Value;

            SiteDetails site = new SiteDetails(row);

            foreach (DataColumn column in row.Table.Columns)
            {
                object expected = row[column] == DBNull.Value ? "" : row[column];
                Assert.Equal(expected, typeof(SiteDetails).GetField(column.ColumnName).GetValue(site));
            }
        }

        [Fact]
        public void BindDataErrorPaths()
        {
            DataRow row = FullRow();
            row.Table.Columns.Remove("Status");
            row.Table.Columns.Add("Status", typeof(int));
            row["Status"] = 3;
            SiteDetails site = new SiteDetails();
            Assert.Throws<InvalidCastException>(() => site.BindData(row));
            Assert.Equal(row["Alex"], site.Alex);
            Assert.Equal(1, site.ResultType);

            row = FullRow();
            row["MaxNum"] = DBNull.Value;
            site = new SiteDetails();
            Assert.Throws<InvalidCastException>(() => site.BindData(row));
            Assert.Equal(row["ServiceType"], site.ServiceType);

            row = FullRow();
            row.Table.Columns.Remove("RegDesc");
            site = new SiteDetails();
            Assert.Throws<ArgumentException>(() => site.BindData(row));
            Assert.Equal(row["IsManual"], site.IsManual);
            Assert.Equal(0, site.ServiceType);
        }
    }
}
