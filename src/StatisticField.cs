/*
 * Writes one statistic into a text field from a StatisticTracker. STANDART prints the label named
 * by _statisticTrackerParametr. KD divides kills by deaths and colors the result. A null tracker,
 * or an empty parameter in STANDART mode, leaves the text unchanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class StatisticField : MonoBehaviour
{
    public StatisticFieldType _type;

    public string _statisticTrackerParametr;

    public Text _valueText;

    public void Initialization(StatisticTracker statisticTracked)
    {
        if (statisticTracked == null)
            return;

        switch (_type)
        {
            case StatisticFieldType.STANDART:
            {
                if (string.IsNullOrEmpty(_statisticTrackerParametr))
                    return;

                var statistic = statisticTracked.GetLabel(_statisticTrackerParametr);
                if (statistic == null)
                {
                    // A missing label throws instead of leaving the old text in place.
                    throw new NullReferenceException("stats is broken");
                }
                _valueText.text = statistic._value.ToString();
            }
                break;
            case StatisticFieldType.KD:
            {
                var kills = statisticTracked.GetLabel("Kills");
                var deaths = statisticTracked.GetLabel("Deaths");

                var deathsCount = (int) deaths._value;
                // This is integer division, so 7 kills and 3 deaths give 2; zero deaths count as
                // 1, so 5 kills and 0 deaths give 5.
                var dest = (int) kills._value / (deathsCount == 0 ? 1 : deathsCount);
                var value = dest.ToString(CultureInfo.InvariantCulture);

                // The result is cut to at most four characters, so 12345 shows as "1234".
                if (value.Length > 4)
                {
                    value = value.Substring(0, 4);
                }
                // The ratio is green at 1 or more and red below that.
                _valueText.color = dest >= 1 ? Color.green : Color.red;
                _valueText.text = value;
            }
                break;
        }
    }
}
