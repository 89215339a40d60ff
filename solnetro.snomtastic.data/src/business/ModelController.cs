/*
 * Maps model rows between SqlDataProvider and ModelInfo. Reads go through ObjectFromDataRow and
 * ListFromDataTable. Writes pass the ModelInfo fields to the provider as separate arguments, and
 * the sorted list reuses the unsorted one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using solnetro.snomtastic.data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class ModelController
    {
        private ModelInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null)
            {
                return null;
            }
            else
            {
                ModelInfo oi = new ModelInfo();
                // ModelId is read without a DBNull check, so a row with a NULL ModelId throws
                // here.
                oi.ModelId = dr.Field<Guid>("ModelId");
                oi.Name = (dr["Name"] != DBNull.Value ? dr.Field<string>("Name") : string.Empty);
                oi.ErrorMessage = (dr["ErrorMessage"] != DBNull.Value ? dr.Field<string>("ErrorMessage") : string.Empty);
                // A NULL ConfigurationId becomes Guid.Empty, which InsertModel and UpdateModel
                // later hand back to the provider unchanged; Configuration, the display text, is
                // not set here.
                oi.ConfigurationId = (dr["ConfigurationId"] != DBNull.Value ? dr.Field<Guid>("ConfigurationId") : Guid.Empty);

                return oi;
            }
        }

        private List<ModelInfo> ListFromDataTable(DataTable dt)
        {
            List<ModelInfo> list = new List<ModelInfo>();

            foreach(DataRow dr in dt.Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }

            return list;
        }

        public SqlDataProvider DataProvider { get; set; }

        public ModelController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public Guid InsertModel(ModelInfo oi)
        {
            // ModelId on the argument is ignored; the Guid the provider returns is the only id the
            // caller gets for the new row.
            return DataProvider.InsertModel(oi.Name, oi.ErrorMessage, oi.ConfigurationId);
        }

        [DataObjectMethod(DataObjectMethodType.Update, true)]
        public int UpdateModel(ModelInfo oi)
        {
            // Every column is written, so fields left unset on the ModelInfo replace what is
            // stored.
            return DataProvider.UpdateModel(oi.ModelId, oi.Name, oi.ErrorMessage, oi.ConfigurationId);
        }

        [DataObjectMethod(DataObjectMethodType.Delete, true)]
        public int DeleteModel(Guid modelId)
        {
            return DataProvider.DeleteModel(modelId);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public ModelInfo SelectModel(Guid modelId)
        {
            return ObjectFromDataRow(DataProvider.SelectModel(modelId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ModelInfo> SelectModels()
        {
            return ListFromDataTable(DataProvider.SelectModels());
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<ModelInfo> SelectModels(string sortExpression)
        {
            // An empty sort text returns the provider's order; otherwise ModelComparer sorts the
            // list in place.
            List<ModelInfo> list = SelectModels();
            if (sortExpression.Length > 0)
            {
                list.Sort(new ModelComparer(sortExpression));
            }
            return list;
        }

        #endregion
    }
}
