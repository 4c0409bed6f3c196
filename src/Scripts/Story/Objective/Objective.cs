/*
 * Objectives report their state and text, may take updates, check activation and bind an
 * ObjectiveUi.
 */
using Ui.Ingame.Objectives;

public interface Objective
{
    void Init();
    ObjectiveBase.ObjectiveState GetState();
    string GetText();
    bool IsUpdatable();
    void OnUpdate();
    void CheckActivation();
    bool IsOptional();
    bool IsHidden();
    void SetUi(ObjectiveUi ui);
}
