/*
 * One point of a vital-sign chart: the day it was taken (yyyyMMdd text) and its value.
 */
namespace PocketDoctor
{
    public class SignData
    {
        public string Date { get; set; }
        public decimal Value { get; set; }
    }
}
