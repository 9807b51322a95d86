/*
 * Steps through the serialized story data sets with left and right buttons. Each step initializes
 * the ScrollPos singleton with the chosen set at position 0 and shows only the arrows that lead to
 * another set.
 */
using UnityEngine;

public class ScrollTest : MonoBehaviour
{
    [SerializeField]
    private StorySceneDataSet[] dataSets;
    private int currentIndex = 0;
    [SerializeField]
    private UnityEngine.UI.Button leftButton;
    [SerializeField]
    private UnityEngine.UI.Button rightButton;

    public void Start()
    {
        DirectionPressed(0);
    }

    /// <summary>
    /// direction is added without a bounds check, so callers must keep currentIndex in 0..Length-1.
    /// With 3 sets, index 0 hides left, index 2 hides right and index 1 shows both. A single set
    /// hides both, and Start's zero step shows set 0.
    /// </summary>
    public void DirectionPressed(int direction)
    {
        currentIndex += direction;
        SceneSingleton<ScrollPos>.Instance.Initialize(dataSets[currentIndex], 0);

        if (currentIndex == 0 && dataSets.Length > 1)
        {
            leftButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(true);
        }
        else if (currentIndex == dataSets.Length - 1)
        {
            leftButton.gameObject.SetActive(currentIndex > 0);
            rightButton.gameObject.SetActive(false);
        }
        else
        {
            leftButton.gameObject.SetActive(true);
            rightButton.gameObject.SetActive(true);
        }
    }
}
