/*
 * Declares one parameterless Reset method for implementing types to supply.
 */
namespace UwpToolUpgrader.Model.Interfaces {
    public interface IResettable {
        void Reset();
    }
}
