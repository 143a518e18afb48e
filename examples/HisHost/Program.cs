// The host's part only: creates the plug-in through IInsuBusiness, as the HIS does, calls the entry
// point named on the command line with the JSON in the given file, and prints the answer.
using System;
using System.IO;
using System.Text;
using DordaVik;

namespace HisHost
{
    class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: HisHost.exe <Init|GetPatientInfo|Register|FeeUpload|Settlement|AgentFun|Download|PlatformDirectConnect> <request.json>");
                return 2;
            }
            IInsuBusiness insu = new InsuBusiness();
            Func<string, string> entry = (Func<string, string>)Delegate.CreateDelegate(typeof(Func<string, string>), insu, args[0]);
            Console.OutputEncoding = new UTF8Encoding(false);
            Console.WriteLine(entry(File.ReadAllText(args[1], Encoding.UTF8)));
            return 0;
        }
    }
}
