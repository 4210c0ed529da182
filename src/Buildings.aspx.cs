/*
 * Shows a list of buildings. When the query string names a building, it also shows that building's
 * code and name and its meters. When a meter is named as well, it shows that meter's bills. Each
 * lookup reads one table from a stored procedure through SqlHelper, using the connection string
 * that Global loads at start-up. The selected building and meter IDs are kept in hidden fields,
 * filled from the query string on the first request, so a Save postback can update that building
 * and reload its details.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Microsoft.ApplicationBlocks.Data;

namespace DemoData
{
    public partial class Buildings : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request reads the query string; on postback the hidden fields carry
            // the IDs instead.
            if (!IsPostBack)
            {
                // Cleared first, so a request without the query keys leaves both IDs empty.
                hiBuildingId.Value = "";
                hiMeterInfoId.Value = "";
                LoadBuildings();
                // A null or empty BuildingId is skipped, and the page then shows only the building
                // list.
                if (Request.QueryString["BuildingId"] != null && Request.QueryString["BuildingId"] != "")
                {
                    hiBuildingId.Value = Request.QueryString["BuildingId"];
                    btnSave.Visible = true;
                    // Must follow the assignment above, since every lookup converts hiBuildingId
                    // to an int.
                    LoadBuildingInformation();
                }
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        private void Save()
        {
            // Writes first and then reloads, so the text boxes and grids show what the database
            // now holds.
            SaveBasicBuildingInfo();
            LoadBuildingInformation();
        }

        private void SaveBasicBuildingInfo()
        {
            // The parameters are ID, code and name in that order; the ID text must be numeric, or
            // Convert.ToInt32 throws a FormatException (for example on "").
            SqlParameter[] sqlParams = new SqlParameter[3];

            sqlParams[0] =
                new SqlParameter("@BuildingID",
                    Convert.ToInt32(hiBuildingId.Value));

            sqlParams[1] =
                new SqlParameter("@BuildingCode",
                    txtBuildingCode.Text);

            sqlParams[2] =
                new SqlParameter("@BuildingName",
                    txtBuildingName.Text);

            // Runs the update procedure with the edited text; no rows are read back here.
            SqlHelper.ExecuteNonQuery(Global.DemoDataStr, CommandType.StoredProcedure, "ec_UpdBuildingInfo", sqlParams);
        }

        private void LoadBuildings()
        {
            DataTable dtBuildings = GetBuildings();
            grdBuildings.DataSource = dtBuildings;
            grdBuildings.DataBind();
        }

        private void LoadBuildingInformation()
        {
            DataTable dtBuildings = GetBuildingInfo();
            // An unknown building ID returns no rows, so the text boxes and both grids are left as
            // they were.
            if (dtBuildings != null && dtBuildings.Rows.Count > 0)
            {
                txtBuildingCode.Text = dtBuildings.Rows[0]["BuildingCode"].ToString();
                txtBuildingName.Text = dtBuildings.Rows[0]["BuildingName"].ToString();
                DataTable dtMeter = GetBuildingMeters();
                grdBuildingMeters.DataSource = dtMeter;
                grdBuildingMeters.DataBind();
                // The meter ID comes only from the query string, so bills load only when the
                // request names a meter.
                if (Request.QueryString["MeterInfoId"] != null && Request.QueryString["MeterInfoId"] != "")
                {
                    hiMeterInfoId.Value = Request.QueryString["MeterInfoId"];
                    LoadBillingInformation();
                }
            }
        }

        private void LoadBillingInformation()
        {
            DataTable dtBillingList = GetMeterBills();
            // If the meter has no bills, grdBillingList is not bound on this request.
            if (dtBillingList != null && dtBillingList.Rows.Count > 0)
            {
                grdBillingList.DataSource = dtBillingList;
                grdBillingList.DataBind();
            }
        }

        private DataTable GetBuildings()
        {
            try
            {
                SqlParameter[] sqlParams = new SqlParameter[1];

                // The @ID argument is fixed at 1 on every request.
                sqlParams[0] =
                    new SqlParameter("@ID",
                        1);

                // Only the first table of the returned dataset is used.
                return SqlHelper.ExecuteDataset(Global.DemoDataStr, CommandType.StoredProcedure, "ec_BuildingsForClient", sqlParams).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private DataTable GetBuildingInfo()
        {
            try
            {
                SqlParameter[] sqlParams = new SqlParameter[1];

                sqlParams[0] =
                    new SqlParameter("@BuildingID",
                        Convert.ToInt32(hiBuildingId.Value));

                return SqlHelper.ExecuteDataset(Global.DemoDataStr, CommandType.StoredProcedure, "ec_BuildingInfo", sqlParams).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private DataTable GetBuildingMeters()
        {
            try
            {
                SqlParameter[] sqlParams = new SqlParameter[1];

                sqlParams[0] =
                    new SqlParameter("@buildingID",
                        Convert.ToInt32(hiBuildingId.Value));

                return SqlHelper.ExecuteDataset(Global.DemoDataStr, CommandType.StoredProcedure, "ec_MeterListForBuilding", sqlParams).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        private DataTable GetMeterBills()
        {
            try
            {
                SqlParameter[] sqlParams = new SqlParameter[1];

                // Reads hiMeterInfoId, which LoadBuildingInformation sets just before calling
                // LoadBillingInformation.
                sqlParams[0] =
                    new SqlParameter("@meterInfoID",
                        Convert.ToInt32(hiMeterInfoId.Value));

                return SqlHelper.ExecuteDataset(Global.DemoDataStr, CommandType.StoredProcedure, "ec_BillListForMeter", sqlParams).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
