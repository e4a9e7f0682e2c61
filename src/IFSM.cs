// A state of a unit's StateMachine (TFSM<T> implements it).
public interface IFSM
{
	void SetOwner(BaseUnit owner);

	void SetData(object p);

	void Enter();

	bool Execute();

	void Exit();

	string GetName();
}
