/*
 * Reads categories for data-bound pages: SqlDataProvider returns DataRows, ObjectFromDataRow turns
 * each into a CategoryInfo, and the list method can then sort the result with CategoryComparer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using solnetro.snomtastic.data;

namespace solnetro.snomtastic.data.business
{
    [DataObject(true)]
    public class CategoryController
    {
        private CategoryInfo ObjectFromDataRow(DataRow dr)
        {
            if (dr == null)
            {
                // A null row from the provider passes through as a null CategoryInfo from
                // SelectCategory.
                return null;
            }
            else
            {
                CategoryInfo oi = new CategoryInfo();
                oi.CategoryId = dr.Field<Guid>("CategoryId");
                // A NULL name becomes an empty string, so CategoryComparer never calls CompareTo
                // on a null Name for rows read here.
                oi.Name = (dr["Name"] != DBNull.Value ? dr.Field<string>("Name") : string.Empty);

                return oi;
            }
        }

        public SqlDataProvider DataProvider { get; set; }

        public CategoryController()
        {
            DataProvider = new SqlDataProvider();
        }

        #region Methods

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public CategoryInfo SelectCategory(Guid categoryId)
        {
            return ObjectFromDataRow(DataProvider.SelectCategory(categoryId));
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public List<CategoryInfo> SelectCategories(string sortExpression)
        {
            List<CategoryInfo> list = new List<CategoryInfo>();
            foreach (DataRow dr in DataProvider.SelectCategories().Rows)
            {
                list.Add(ObjectFromDataRow(dr));
            }
            // An empty sort text keeps the provider's row order; a null one throws on Length.
            if (sortExpression.Length > 0)
            {
                list.Sort(new CategoryComparer(sortExpression));
            }
            return list;
        }

        #endregion
    }
}
