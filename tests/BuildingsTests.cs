using System;
using Xunit;

namespace DemoData.Tests
{
    public class BuildingsTests
    {
        private readonly Site site = new Site();
        private readonly string code = "B" + Guid.NewGuid().ToString("N").Substring(0, 8);

        private long AddBuilding(int client, string name)
        {
            return (long)Site.Sql("INSERT INTO Building (ClientID, BuildingCode, BuildingName) VALUES (@p0, @p1, @p2)", client, code + client, name);
        }

        [Fact]
        public void ListShowsOnlyClientOnesBuildings()
        {
            long id = AddBuilding(1, "Mine");
            AddBuilding(2, "Other");
            string page = site.Get("Buildings.aspx");
            Assert.Contains(code + "1", page);
            Assert.Contains("href=\"Buildings.aspx?BuildingId=" + id + "\"", page);
            Assert.DoesNotContain(code + "2", page);
        }

        [Fact]
        public void OpeningABuildingFillsItAndListsItsMeters()
        {
            long id = AddBuilding(1, "North Hall");
            long meter = (long)Site.Sql("INSERT INTO MeterInfo (BuildingID, MeterNumber) VALUES (@p0, @p1)", id, code + "M");
            string page = site.Get("Buildings.aspx?BuildingId=" + id);
            Assert.Contains("value=\"" + code + "1\"", page);
            Assert.Contains("value=\"North Hall\"", page);
            Assert.Contains(code + "M", page);
            Assert.Contains("Buildings.aspx?BuildingId=" + id + "&amp;MeterInfoId=" + meter, page);
        }

        [Fact]
        public void OpeningAMeterListsItsBills()
        {
            long id = AddBuilding(1, "South Hall");
            long meter = (long)Site.Sql("INSERT INTO MeterInfo (BuildingID, MeterNumber) VALUES (@p0, @p1)", id, code + "M");
            Site.Sql("INSERT INTO Bill (MeterInfoID, BillDate, Amount) VALUES (@p0, @p1, @p2)", meter, new DateTime(2026, 3, 1), 123.45m);
            Assert.DoesNotContain("123.45", site.Get("Buildings.aspx?BuildingId=" + id));
            Assert.Contains("123.45", site.Get("Buildings.aspx?BuildingId=" + id + "&MeterInfoId=" + meter));
        }

        [Fact]
        public void SaveWritesTheNewCodeAndName()
        {
            long id = AddBuilding(1, "Old Name");
            string page = site.Submit(site.Get("Buildings.aspx?BuildingId=" + id), "Save", "txtBuildingCode", code + "X", "txtBuildingName", "New Name");
            Assert.Equal("New Name", Site.Sql("SELECT BuildingName FROM Building WHERE BuildingID = @p0", id));
            Assert.Equal(code + "X", Site.Sql("SELECT BuildingCode FROM Building WHERE BuildingID = @p0", id));
            Assert.Contains("value=\"New Name\"", page);
        }

        [Fact]
        public void UnknownBuildingLeavesTheFieldsEmpty()
        {
            string page = site.Get("Buildings.aspx?BuildingId=999999999");
            Assert.DoesNotContain("MeterInfoId=", page);
            Assert.Matches("<input type=\"text\" name=\"[^\"]*txtBuildingCode\"", page);
            Assert.Matches("<input type=\"text\" name=\"[^\"]*txtBuildingName\"", page);
        }

        [Fact]
        public void PagesOpenWithTheMasterLinks()
        {
            foreach (string url in new[] { "", "About.aspx", "BuildingInformation.aspx" })
            {
                string page = site.Get(url);
                Assert.Contains("href=\"Default.aspx\"", page);
                Assert.Contains("href=\"About.aspx\"", page);
                Assert.Contains("Log In", page);
            }
        }
    }
}
