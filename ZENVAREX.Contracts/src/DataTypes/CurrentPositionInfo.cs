/*
 * Pairs two PositionInfo values, Elapsed and Remain.
 */
namespace ZENVAREX.Contracts.DataTypes
{
    public class CurrentPositionInfo
    {
        public PositionInfo Elapsed { get; set; }
        public PositionInfo Remain { get; set; }

        /// <summary>
        /// Creates both so a new instance has no null part; the public setters can still replace
        /// either.
        /// </summary>
        public CurrentPositionInfo()
        {
            Elapsed = new PositionInfo();
            Remain = new PositionInfo();
        }
    }
}
