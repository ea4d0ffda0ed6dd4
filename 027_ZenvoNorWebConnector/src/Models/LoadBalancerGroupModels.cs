namespace ZenvoNor.WebConnector.Models
{
    /// <summary>
    /// A load balancer group with the load balancer it belongs to, as the load-balancer logic
    /// finds and updates them.
    /// </summary>
    public class LoadBalancerGroupModels
    {
        public ZenvoNor.Model.LoadBalancerGroup LoadBalancerGroup { get; set; }

        public ZenvoNor.Model.NetworkDevice LoadBalancer { get; set; }
    }
}
