/*
 * Implements the stop action, which has no settings: Perform does nothing and returns true, and
 * CreateCopy keeps only TypeName and Selected.
 */
using FenreLin.BData;

namespace EdtAnalyzer {

    public class StopAction : Action {

        public StopAction() {
        }

        public StopAction(string typeName) {
            this.TypeName = typeName;
        }

        public override Action CreateCopy() {
            StopAction action = new StopAction(TypeName);
            action.Selected = this.Selected;
            return action;
        }

        public override bool Perform(DataEvent ev, INode iNode) {
            return true;
        }
    }
}
