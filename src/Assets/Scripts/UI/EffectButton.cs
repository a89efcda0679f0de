// A button that shows a colour on its own graphic (the colour row of the skin screen).
using UnityEngine;
using UnityEngine.UI;

namespace HyperCasual
{
    public class EffectButton : Button
    {
        public void SetColor(Color color)
        {
            GetComponent<Graphic>().color = color;
        }
    }
}
