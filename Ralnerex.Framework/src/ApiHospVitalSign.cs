/*
 * ApiHospLastSign bundles the latest ApiTemperature and ApiThermometer readings as two lists;
 * ApiHospVitalSign has no members.
 */
using System.Collections.Generic;

namespace Ralnerex.Framework
{
    /// <summary>
    /// 医院生命体征
    /// </summary>
	public class ApiHospVitalSign
	{
	}


    public class ApiHospLastSign
    {
        public List<ApiTemperature> LastTemperatures { get; set; }
        public List<ApiThermometer> LastThermometers { get; set; }
    }
}
