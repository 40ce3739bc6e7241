using SQLite;
using SQLiteNetExtensions.Attributes;

namespace RateMe.Helpers
{
    /// <summary>
    /// One picture of a set; Image is the drawable resource's entry name.
    /// </summary>
    public class TemplateImage
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [ForeignKey(typeof(Template))]
        public int TemplateId { get; set; }

        public int Category { get; set; }

        public string Image { get; set; }
    }
}
