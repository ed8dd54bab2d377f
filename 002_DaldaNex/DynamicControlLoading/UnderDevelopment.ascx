<%@ Control Language="C#" AutoEventWireup="true" Inherits="DaldaNex.DynamicControlLoading_UnderDevelopment" %>
<p>This screen is under development.</p>
