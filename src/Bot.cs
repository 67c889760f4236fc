/*
 * Animal steered by its path finder. Each frame it turns the path finder's world direction into
 * local movement input. Start caches abilities, registers with BotManager and creates a coloured
 * map marker for allies (green if also a child, yellow otherwise) and bosses (red). OnDestroy
 * removes it from the manager's list.
 */
using UnityEngine;

public class Bot : Animal
{ 
    public MoveAbility moveAbility;
    public PathFindAbility pathFindAbility;

    public bool mustLookOnTarget = false;
 
    protected Health health;

    // Use this for initialization
    protected virtual void Start()
    {
        moveAbility = GetAbility<MoveAbility>();
        pathFindAbility = GetAbility<PathFindAbility>();

		if (BotManager.Instance != null)
			BotManager.Instance.bots.Add(this);

        
        CreateMark();

        health = GetAbility<Health>();
    }

    protected void CreateMark()
    {
        // The ally check comes first, so a bot with both ally and boss abilities gets the ally
        // colour.
        if (GetAbility<AllyAbility>())
        {
            var mark = GamePrefabs.Instance.mapMark;

            mapMark = Instantiate(mark, transform.position, mark.transform.rotation);
            mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;

            var marksRends = mapMark.GetComponentInChildren<Renderer>();
            // Reading .material gives this marker its own material instance, so the colour change
            // does not affect other markers.
            var material = marksRends.material;

            if (GetAbility<ChildAbility>())
            {
                //green
                material.color = Color.green;
            }
            else
            {
                //yellow
                material.color = Color.yellow;
            }
        }
        else if (GetAbility<BossAbility>())
        {
            var mark = GamePrefabs.Instance.mapMark;
            mapMark = Instantiate(mark, transform.position, mark.transform.rotation);
            mapMark.transform.parent = LANRIDOR.GameManager.Instance.mapMarksContainer;
            var marksRends = mapMark.GetComponentInChildren<Renderer>();
            var material = marksRends.material;

            material.color = Color.red;
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
        base.Update();

        // The world direction is converted into the bot's local frame, and its x and z are packed
        // into x and y of the vector MoveAbility reads.
        Vector3 d = transform.InverseTransformDirection(pathFindAbility.moveDirection);
        moveAbility.moveDirection = new Vector3(d.x, d.z);

        // Facing is forced only once the target is reached and while health is above zero.
        if (mustLookOnTarget)
            if (pathFindAbility.TargetReached && health.Value > 0)
            {
                transform.LookAt(pathFindAbility.target.position.XZ(transform.position));
            }

	
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
		// The null checks let the bot be destroyed after the manager is gone.
		if (BotManager.Instance != null && BotManager.Instance.bots != null)
            BotManager.Instance.bots.Remove(this);
    }
}
