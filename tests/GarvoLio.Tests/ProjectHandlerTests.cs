/*
 * Checks ProjectHandler.ValidateCsv against a temporary project XML that names one CSV path. Only
 * that path validates; a missing or null XML path gives false instead of throwing.
 */
using System;
using System.IO;
using MbusOpcServerInterface;
using Xunit;

namespace GarvoLio.Tests
{
    public class ProjectHandlerTests
    {
        [Fact]
        public void ActiveCsvBelongsToTheProjectOnlyWhenItsFileNamesIt()
        {
            // A GUID file name keeps parallel runs from sharing a file.
            string xmlPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(xmlPath, "<Project><Name>Plant</Name><CsvPath>C:\\p\\Plant.csv</CsvPath><ModBusPath /><ProjectType>MbusOPC</ProjectType></Project>");
            try
            {
                Assert.True(ProjectHandler.ValidateCsv(xmlPath, "C:\\p\\Plant.csv"));
                Assert.False(ProjectHandler.ValidateCsv(xmlPath, "C:\\p\\Other.csv"));
                Assert.False(ProjectHandler.ValidateCsv(xmlPath + ".missing", "C:\\p\\Plant.csv"));
                Assert.False(ProjectHandler.ValidateCsv(null, "C:\\p\\Plant.csv"));
            }
            finally
            {
                // Deleting in finally removes the temporary file even when an assertion fails.
                File.Delete(xmlPath);
            }
        }
    }
}
