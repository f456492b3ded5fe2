/*
 * Drop slot inside an instruction: it finds its controller by walking up from its own object to
 * the nearest CodeController and caches what it finds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class InnerOperationDropSupport : OperationDropSupport
{

	public override CodeController getCodeController()
    {
        if (!codeController)
        {
            codeController = getParentCodeController(gameObject.transform);
        }

        return codeController;
    }

    private CodeController getParentCodeController(Transform transform)
    {
        CodeController codeController = transform.gameObject.GetComponent<CodeController>();

        // Returns null at the root when no ancestor has a controller, so the cache stays empty and
        // the walk repeats on the next call.
        if (!codeController && transform.parent)
        {
            return getParentCodeController(transform.parent);
        }

        return codeController;
    }
}
