<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_UnderDevelopment" %>
<%-- No screen yet: the menu item shows the under-development placeholder. --%>
<p>This screen is under development.</p>
