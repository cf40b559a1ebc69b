/*
 * Opens a controller on COM4 and repeats a timed three-lamp sequence until tx.Finish() returns
 * true; a FishFaceException has its message printed, and the controller is closed after either
 * path.
 */
using FishFaceTX;

namespace StartAmpel
{
    internal class Program
    {
        private static FishFace tx = new FishFace();
        private const Mot LampeRot = Mot.Lampe2;
        
        private static void Main(string[] args)
        {
            try
            {
                tx.OpenController("COM4");
                System.Console.WriteLine("--- Gestartet, Ende : ESC-Taste ---");
                // One pass keeps LampeRot on alone for 1000 ms, adds Lampe1 for 500 ms, then
                // switches both off and lights Lampe3 for 2000 ms, about 3.5 s per pass.
                do
                {
                    tx.SetMotor(LampeRot, Dir.An);
                    tx.Pause(1000);
                    tx.SetMotor(Mot.Lampe1, Dir.An);
                    tx.Pause(500);
                    tx.SetMotor(LampeRot, Dir.Aus);
                    tx.SetMotor(Mot.Lampe1, Dir.Aus);
                    tx.SetMotor(Mot.Lampe3, Dir.An);
                    tx.Pause(2000);
                    tx.SetMotor(Mot.Lampe3, Dir.Aus);
                } while (tx.Finish() == false);
            }
            catch (FishFaceException e)
            {
                System.Console.WriteLine(e.Message);
            }
            finally
            {
                System.Console.WriteLine("--- Beendet ---");
                // Runs after both normal loop exit and a caught exception.
                tx.CloseController();
            }
        }
    }
}
