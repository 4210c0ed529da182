namespace DemoData
{
    public partial class Buildings
    {
        protected global::System.Web.UI.WebControls.HiddenField hiBuildingId;

        protected global::System.Web.UI.WebControls.HiddenField hiMeterInfoId;

        protected global::System.Web.UI.WebControls.GridView grdBuildings;

        protected global::System.Web.UI.WebControls.Button btnSave;

        protected global::System.Web.UI.WebControls.TextBox txtBuildingCode;

        protected global::System.Web.UI.WebControls.TextBox txtBuildingName;

        protected global::System.Web.UI.WebControls.GridView grdBuildingMeters;

        protected global::System.Web.UI.WebControls.GridView grdBillingList;
    }
}
