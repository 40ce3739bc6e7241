using System.Collections.Generic;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace RateMe.Helpers
{
    /// <summary>
    /// One stored set of rating pictures; Category is a TemplateDB.TemplateCategory.
    /// </summary>
    public class Template
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int Category { get; set; }

        public string ImagesHash { get; set; }

        [OneToMany]
        public List<TemplateImage> TemplateImages { get; set; }
    }
}
