using System;
using Microsoft.ApplicationBlocks.Data;

namespace solnetro.snomtastic.data.business
{
    [Serializable()]
    public class CategoryInfo
    {
        public Guid CategoryId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public CategoryInfo()
        {

        }

        /// <summary>
        /// Overloaded constructor to populate the Name of a Category
        /// </summary>
        /// <param name="name">Category Name</param>
        public CategoryInfo(string name)
        {
            // Only the name is set here; CategoryId keeps its default value until a caller assigns
            // it.
            this.Name = name;
        }
    }
}
