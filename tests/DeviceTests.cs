using System;
using System.IO;
using PrintingService;
using Xunit;

namespace bravaNia.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void PrintEnginePrintsPageToPortFile()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "print", "COM7.txt");
            File.Delete(file);

            PrintEngine engine = new PrintEngine();
            engine.Port = "COM7:";
            engine.CommDeviceInit();
            engine.CreatePage(20, 3);
            engine.WriteToLogicalPage(1, 1, "FATURA");
            engine.WriteToLogicalPage(3, 2, "Şeker");
            engine.WriteToLogicalPage(1, 3, 10, 1, "12,50");
            engine.Print();
            engine.CommDeviceClose();

            Assert.Equal("FATURA\r\n  Seker\r\n     12,50\r\n\n", File.ReadAllText(file));
        }
    }
}
