// Stand-in for the TestFairy SDK (other SDK: beta-testing sessions): begin prints a line.
using UnityEngine;

namespace TestFairyUnity
{
    public static class TestFairy
    {
        public static void begin(string appToken)
        {
            Debug.Log("[TestFairy] session begun for " + appToken);
        }
    }
}
