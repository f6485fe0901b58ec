/*
 * Plain data holder for one record with a code, a name, a unit set reference, a line number, a
 * MAINUNIT value and two conversion factors.
 */
namespace SOLRETOR.URETIM3.API.Core.Entity
{
    public class LOGOBirim
    {
        public int LOGICALREF { get; set; }
        public string CODE { get; set; }
        public string NAME { get; set; }
        public int UNITSETREF { get; set; }
        public short LINENR { get; set; }
        public short MAINUNIT { get; set; }
        public double CONVFACT1 { get; set; }
        public double CONVFACT2 { get; set; }
    }
}
