/*
 * Groups values into buckets of width echelle and reports the mean of the bucket holding the most
 * values.
 */
using System.Collections.Generic;

namespace Valrovex.PelritixLib
{
    public class SimpleHistogram
    {
        private double _echelle; 
        private Dictionary<int, List<double>> Values = new Dictionary<int, List<double>>();

        public SimpleHistogram(double echelle)
        {
            this._echelle = echelle;
        }

        public void AddValue(double value)
        {
            // Casting truncates toward zero: with echelle 10, 25 lands in bucket 2, while both 5
            // and -5 land in bucket 0.
            int key = (int)(value / _echelle);
            if (!Values.ContainsKey(key))
            {
                List<double> lst = new List<double>();
                lst.Add(value);
                Values.Add(key, lst);
            } else
                Values[key].Add(value);
        }

        public double GetBestAverage()
        {
            int candidateKey = -1;
            int max = 0;
            double result = 0;
            foreach (KeyValuePair<int, List<double>> pair in Values)
            {
                // Strictly greater means that on a tie the bucket met first in dictionary order is
                // kept.
                if (pair.Value.Count > max)
                {
                    max = pair.Value.Count;
                    candidateKey = pair.Key;
                }
            }

            // With no values added nothing is chosen and 0 is returned.
            if (candidateKey != -1)
            {
                List<double> lst = Values[candidateKey];
                foreach (double c in lst)
                {
                    result += c;
                }
                result /= lst.Count;
            }

            return result;
        }
    }
}
