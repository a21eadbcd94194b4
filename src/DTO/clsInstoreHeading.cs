/*
 * Public-field record holding an in-store heading's ids, data type and a name that starts empty.
 */
namespace bravaNia.DTO {
    public class clsInstoreHeading {
        public int id;
        public int dataType;
        public int ActivityTypeId;
        public int ActivityTypeDetailId;
        public int ProblemId;
        public int InstoreDataFieldId;
        public string name = "";

        public clsInstoreHeading() {
        }

    }
}
