/*
 * Window that adds nothing to the base Window's Open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Valmevia
{
    public class LoadingWindow : Window
    {

        public override void Open(params object[] args)
        {
            base.Open(args);
        }
    }
}
