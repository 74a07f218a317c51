/*
 * Plain data holder for a relation, with settable customType, type and value strings that start as
 * null and are never checked.
 */
namespace PWSyncEntity
{
    public class Relation
    {
        private string _customtype;
        private string _type;
        private string _value;

        public string customType
        {
            get { return _customtype; }
            set { _customtype = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
