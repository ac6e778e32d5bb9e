/*
 * MemoryPool, created with one bullet after Engine.Reset: a second NewItem gives a new object, and
 * a removed item is deactivated and handed out again.
 */
using UnityEngine;
using Xunit;

public class PoolTests
{
	[Fact]
	public void RemovedItemIsReusedAndPoolGrowsWhenAllAreOut()
	{
		Engine.Reset();
		GameObject prefab = Engine.NewPrefab("bullet");
		MemoryPool pool = new MemoryPool();
		pool.Create(prefab, 1);
		GameObject a = pool.NewItem(prefab);
		Assert.True(a.activeSelf);
		GameObject b = pool.NewItem(prefab);
		Assert.NotSame(a, b);
		pool.RemoveItem(a);
		Assert.False(a.activeSelf);
		Assert.Same(a, pool.NewItem(prefab));
	}
}
