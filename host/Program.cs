using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Game assembly loaded: " + typeof(zaltanix.idlecats.SaveModel).Assembly.GetName().Name);
            return 0;
        }
    }
}
