/*
 * Opens a FishFace controller on COM4, polls Finish until it reports true, prints any
 * FishFaceException message, then closes the controller and waits for Enter.
 */
using System;
using FishFaceTX;
namespace FishTXConsole {
   class Program {

       static FishFace tx = new FishFace();

        static void Main(string[] args)
           {
           try {
               Console.WriteLine("--- Main gestartet ---");
             tx.OpenController("COM4");
             Console.WriteLine("--- Beenden : Escape-Taste ---");
             // Empty loop polls Finish without delay, keeping this thread busy.
             do { }  while (!tx.Finish());
             }
           catch( FishFaceException Fehl ) { Console.WriteLine(Fehl.Message); }

        finally {
                tx.CloseController();
                Console.WriteLine("--- RETURN Taste drücken ---");
                Console.ReadLine();
               } // try
           }
       } 
}
