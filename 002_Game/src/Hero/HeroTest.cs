/*
 * Debug helper whose static Print passes a message to Logger.Log behind a fixed prefix.
 */
using UnityEngine;


namespace Hero
{
    public class HeroTest
    {
        public HeroTest()
        {
        }

        public static void  Print(string  msg)
        {
            Logger.Log("!!!!!@@@@@@@@@!"+msg);
        }
    }
}
