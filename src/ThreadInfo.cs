/*
 * Holds a method name and its data as two strings, read and written unchecked through the method
 * and data properties.
 */
namespace WelvoRix
{
    class ThreadInfo
    {
        string ThMethod;
        string ThData;

        public string method
        {
            get
            {
                return ThMethod;
            }
            set
            {
                this.ThMethod = value;
            }

        }

        public string data
        {
            get
            {
                return ThData;
            }
            set
            {
                this.ThData = value;
            }
        }
    }
}
