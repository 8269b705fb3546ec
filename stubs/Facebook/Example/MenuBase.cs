// Stand-in for the Facebook SDK example's menu base: draws a menu through GUILayout and shows the last result in Status.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        public string Status { get; protected set; }

        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            if (result == null)
            {
                Status = "No response";
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Status = "Error: " + result.Error;
            }
            else if (result.Cancelled)
            {
                Status = "Cancelled";
            }
            else
            {
                Status = result.RawResult;
            }
        }

        private void OnGUI()
        {
            GetGui();
        }
    }
}
