/*
 * Wraps CSVReader and CSVWriter with file access. Each method opens a new reader or writer on a
 * path and passes it on, and the called method reads or writes it. The main and ModBus files use
 * Encoding.Default, while templates use the StreamReader and StreamWriter default encoding.
 */
using System.IO;
using System.Text;

namespace MbusOpcServerInterface.CSVParser
{
    public class CSVHandler
    {
        private string path;
        public CSVHandler(string path) {
            this.path = path;
        }
        /// <summary>
        /// Returns the static result of the most recent CSVReader.Parse call from any handler, not
        /// only for this handler's path.
        /// </summary>
        public bool ReadSucess { get { return CSVReader.ReadSucess; } }
        public void LoadToContainer(OpcServerContainer container) {
            CSVReader.Parse(new StreamReader(path, Encoding.Default), container);
        }
        public void Save(OpcServerContainer container) {
            CSVWriter.WriteToStream(new StreamWriter(path,false, Encoding.Default), container);
        }
        /// <summary>
        /// Writes to the path argument, not to the path given to the constructor.
        /// </summary>
        public void SaveToModBus(string path, OpcServerContainer container) {
            CSVWriter.WriteToModBusCSV(new StreamWriter(path, false, Encoding.Default), container);
        }
        public void SaveDeviceAsTemplate(DeviceModel device, string pathToTemplate) {
            CSVWriter.WriteDeviceCsvTemplateToStream(device, new StreamWriter(pathToTemplate));
        }
        public void ParseModBusCsv(string pathToCsv, OpcServerContainer container) {
            CSVReader.ParseModBusCSV(new StreamReader(pathToCsv, Encoding.Default), container);
        }
        public void ParseTemplate(ref DeviceModel device, string pathToTemplate, int modbusOffset) {
            CSVReader.ParseTemplate(new StreamReader(pathToTemplate), ref device, modbusOffset);
        }
    }
}
