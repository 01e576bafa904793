using WELDAVIK.DataModel.Enums.Confirmation;

namespace ALTEVO.CALLAREL.Client.Extensions
{
    public static class KindOfWorkExtensions
    {
        /// <summary>
        /// Order of the kinds within a day: travelling there, work, break, departure, then the rest.
        /// </summary>
        public static int GetKindOfWorkOrder(this IndmKindOfWork kindOfWork)
        {
            switch (kindOfWork)
            {
                case IndmKindOfWork.Arrival: return 0;
                case IndmKindOfWork.Worktime: return 1;
                case IndmKindOfWork.Break: return 2;
                case IndmKindOfWork.Departure: return 3;
                default: return 4;
            }
        }
    }
}
