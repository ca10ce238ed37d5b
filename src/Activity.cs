/*
 * Groups an activity's name, its angst, energy and money values, a sickness chance and a disease
 * name into public fields set by the constructor.
 */
namespace Angstysaurus
{
    public class Activity
    {
        public string name;
        public int angst;
        public int energy;
        public int money;
        public int sickchance;
        public string disease;

        /// <summary>
        /// Stores each argument without checks, so nulls and negative values are kept as given.
        /// </summary>
        public Activity(string name, int angst, int energy, int money, int sickchance, string disease)
        {
            this.name = name;
            this.angst = angst;
            this.energy = energy;
            this.money = money;
            this.sickchance = sickchance;
            this.disease = disease;
        }
    }
}
