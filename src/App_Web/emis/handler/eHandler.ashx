<%@ WebHandler Language="C#" Class="eMIS.Web3.eHandler" %>
