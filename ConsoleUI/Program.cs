/*
 * Entry point that builds and runs the driver, prints the message of any exception, cleans up, and
 * exits with code 1 on error or 0 on success.
 */
using System;

namespace ConsoleUI
{
    internal class Program
    {
        static void Main(string[] args)
        {
            ConsoleUI.Code.BenchmarkDriver driver = null;
            try
            {
                driver = new ConsoleUI.Code.BenchmarkDriver(args);
                driver.Run();
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
                // driver is still null when the constructor threw, so Cleanup runs only after
                // successful construction.
                if (driver != null)
                {
                    driver.Cleanup();
                }
                Environment.Exit(1);
            }
            if (driver != null)
            {
                driver.Cleanup();
            }
            Environment.Exit(0);
        }
    }
}
