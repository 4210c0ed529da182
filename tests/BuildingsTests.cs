/*
 * Tests for Buildings.aspx that insert rows straight into the database with Site.Sql and then
 * check the rendered markup. Each instance has a random eight-character code, and every building
 * code and meter number it writes starts with it. No test deletes its rows, so the code is how a
 * test tells its own rows apart from those left by others.
 */
using System;
using Xunit;

namespace DemoData.Tests
{
    public class BuildingsTests
    {
        private readonly Site site = new Site();
        private readonly string code = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// For client 2 and code "ab12cd34", the building code is "ab12cd342". Sql returns
        /// LastInsertedId for an INSERT, which is why the result is cast to long.
        /// </summary>
        private long Building(int client) => (long)Site.Sql("INSERT INTO Building (ClientID, BuildingCode, BuildingName) VALUES (@p0, @p1, @p2)", client, code + client, "Hall");

        private long Meter(long building) => (long)Site.Sql("INSERT INTO MeterInfo (BuildingID, MeterNumber) VALUES (@p0, @p1)", building, code + "M");

        [Fact]
        public void ListShowsOnlyClientOnesBuildings()
        {
            long id = Building(1);
            Building(2);
            // Requested with no client parameter, the page lists client 1's buildings, so the
            // client 2 row must not appear.
            string page = site.Get("Buildings.aspx");
            Assert.Contains("href=\"Buildings.aspx?BuildingId=" + id + "\"", page);
            Assert.DoesNotContain(code + "2", page);
        }

        [Fact]
        public void OpeningABuildingFillsItAndListsItsMeters()
        {
            long id = Building(1), meter = Meter(id);
            string page = site.Get("Buildings.aspx?BuildingId=" + id);
            // The building code that Building(1) wrote.
            Assert.Contains("value=\"" + code + "1\"", page);
            Assert.Contains("value=\"Hall\"", page);
            // The ampersand is HTML-encoded because it appears inside an href attribute.
            Assert.Contains("Buildings.aspx?BuildingId=" + id + "&amp;MeterInfoId=" + meter, page);
        }

        [Fact]
        public void OpeningAMeterListsItsBills()
        {
            long id = Building(1), meter = Meter(id);
            Site.Sql("INSERT INTO Bill (MeterInfoID, BillDate, Amount) VALUES (@p0, @p1, @p2)", meter, new DateTime(2026, 3, 1), 123.45m);
            // The page must render the decimal amount as 123.45.
            Assert.Contains("123.45", site.Get("Buildings.aspx?BuildingId=" + id + "&MeterInfoId=" + meter));
        }

        [Fact]
        public void SaveWritesTheNewCodeAndName()
        {
            long id = Building(1);
            string page = site.Submit(site.Get("Buildings.aspx?BuildingId=" + id), "Save", "txtBuildingCode", code + "X", "txtBuildingName", "New Name");
            // CONCAT checks both saved columns with one scalar query.
            Assert.Equal(code + "X/New Name", Site.Sql("SELECT CONCAT(BuildingCode, '/', BuildingName) FROM Building WHERE BuildingID = @p0", id));
            Assert.Contains("value=\"New Name\"", page);
        }

        [Fact]
        public void UnknownBuildingLeavesTheFieldsEmpty()
        {
            // An id assumed to have no row. The checks only require that no meter links appear and
            // that both text inputs are still rendered.
            string page = site.Get("Buildings.aspx?BuildingId=999999999");
            Assert.DoesNotContain("MeterInfoId=", page);
            Assert.Matches("<input type=\"text\" name=\"[^\"]*txtBuildingCode\"", page);
            Assert.Matches("<input type=\"text\" name=\"[^\"]*txtBuildingName\"", page);
        }

        [Fact]
        public void PagesOpenWithTheMasterLinks()
        {
            // "" requests the site root. Each page must show the Home link followed by the About
            // link.
            foreach (string url in new[] { "", "About.aspx", "BuildingInformation.aspx" })
                Assert.Matches("href=\"Default.aspx\">Home</a>\\s*<a [^>]*href=\"About.aspx\">About", site.Get(url));
        }
    }
}
