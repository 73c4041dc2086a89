/*
 * The points of one vital-sign line over the last days, the items source of a chart series.
 */
using System.Collections.Generic;

namespace PocketDoctor
{
    public class LastSignData : List<SignData>
    {
    }
}
