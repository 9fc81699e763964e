/*
 * Plain data record for a to-do entry: string ID, name, notes and a done flag.
 */
namespace VorbestellAPP.Models
{
    public class TodoItem
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public bool Done { get; set; }
    }
}
